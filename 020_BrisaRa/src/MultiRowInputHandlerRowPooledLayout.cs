/*
 * Extends the pooled multi-row layout so that a row-level input handler tracks the same pooled
 * elements. New and reused entries get their virtual index and are added to the row handler, and
 * removed entries are taken out of it. When elements are recycled, both the row handler and the
 * column handler repurpose them by sibling position. On Awake the row handler also receives the
 * layout's initial padding, and it takes the total count as its virtual element count.
 */
using UnityEngine;
using BrisaRa.UI;

public class MultiRowInputHandlerRowPooledLayout : MultiRowPooledLayout
{
    [SerializeField]
    private MultiRowMenuInputHandlerRow _multiRowMenuInputHandlerRow;

    protected override void Awake()
    {
        base.Awake();

        if (_multiRowMenuInputHandlerRow != null)
        {
            _multiRowMenuInputHandlerRow.InitialPadding = _initialPadding;
        }
    }

    protected override void SetInputHandlerTotalElementCount()
    {
        if (_multiRowMenuInputHandlerRow != null)
        {
            _multiRowMenuInputHandlerRow.VirtualTotalElements = TotalCount;
        }
    }

    protected override void HandleInputHandlerIndexRepurposing(ViewModelEntry element, int elementIndex, int elementSiblingIndex, bool takeFromTopAppendToBottom)
    {
        if (_multiRowMenuInputHandlerRow != null)
        {
            // The virtual index is the element's position in the data, while repurposing uses its
            // position among the pooled siblings.
            element.ButtonMenuElement.VirtualIndex = elementIndex;

            //This will repurpose the row based on the position in the layout
            _multiRowMenuInputHandlerRow.RepurposeElement(elementSiblingIndex, takeFromTopAppendToBottom);

            //This will repurpose the column based on the position in the row
            _multiRowMenuInputHandler.RepurposeElement(elementSiblingIndex, takeFromTopAppendToBottom);
        }
    }

    protected override void ReturnAllItems()
    {
        base.ReturnAllItems();

        if (_multiRowMenuInputHandlerRow != null)
        {
            // After the base returns every item, the row handler's element list is emptied as
            // well.
            _multiRowMenuInputHandlerRow.RowElements.Clear();
        }
    }

    protected override void ReturnExtraElements(int requiredElements)
    {
        // Walking from the end keeps RemoveAt from shifting entries not yet visited. With 7 active
        // and 4 required, indices 6, 5 and 4 are removed in that order.
        for (int i = _activeElements.Count - 1; i >= requiredElements; --i)
        {
            if (_multiRowMenuInputHandlerRow != null)
            {
                _multiRowMenuInputHandlerRow.RemoveActiveElement(_activeElements[i].ButtonMenuElement);
            }
            
            ReturnItem(_activeElements[i].ViewModel);
            _activeElements.RemoveAt(i);
        }
    }

    protected override void SetUpActiveEntryIndex(ViewModelEntry entry, int index)
    {
        if (entry.ButtonMenuElement != null)
        {
            // Besides the virtual index and row registration, the element also records the same
            // index as its position within the row.
            entry.ButtonMenuElement.VirtualIndex = index;
            _multiRowMenuInputHandlerRow.AddActiveElement(entry.ButtonMenuElement);

            entry.ButtonMenuElement.SetElementInRowIndex(index);
        }
    }

    protected override ViewModelEntry SetUpNewEntryWithIndex(int index)
    {
        ViewModelEntry newEntry = new ViewModelEntry(InstantiateNextItem(_pool.GetObject(), index));
        // Only entries with a button element are given an index and registered, and only when a
        // row handler is assigned.
        if (newEntry.ButtonMenuElement != null && _multiRowMenuInputHandlerRow != null)
        {
            newEntry.ButtonMenuElement.VirtualIndex = index;
            _multiRowMenuInputHandlerRow.AddActiveElement(newEntry.ButtonMenuElement);
        }
        return newEntry;
    }
}
