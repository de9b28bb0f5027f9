/*
 * Binds an enumerable to a set of pooled ViewModel children: each item gets an instance, either
 * reused from the pool or instantiated from the prefab, and surplus instances are disabled and
 * optionally parked under a holding parent. Awake or OnEnable fills that pool in a coroutine, and
 * HandleNewValue waits on _isInitialising before it assigns items; values that arrive while
 * inactive or before Start wait in _pendingNewValue. In loopable mode only a fixed window of items
 * gets instances, the full item list stays in _elements, and the next and previous methods rotate
 * the pool as a ring. When enabled, it also chains Unity UI Selectable navigation across static
 * children and items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Rennelor.Tools.MVVM
{
	public class CollectionBinding : PropertyBinding<IEnumerable>
	{
		public delegate void OnCollectionReadyDelegate(bool ready);
		/// <summary>
		/// Raised with true when HandleNewValue finishes, and with false from Cleanup.
		/// </summary>
		public event OnCollectionReadyDelegate OnCollectionReady;

		public delegate void OnHandlingNewValueDelegate();
		/// <summary>
		/// Raised at the start of each HandleNewValue run, before it waits for pool initialisation.
		/// </summary>
		public event OnHandlingNewValueDelegate OnHandlingNewValue;

		public delegate void OnSelectableElementsReadyDelegate();
		/// <summary>
		/// Raised once navigation links and selection are set, before the wait on the child count.
		/// </summary>
		public event OnSelectableElementsReadyDelegate OnSelectableElementsReady;

		public delegate void OnShowNextElementDelegate(ViewModel viewModel);
		/// <summary>
		/// Raised by TryShowNextCollectionItem with the recycled instance, after it has received
		/// its new item.
		/// </summary>
		public event OnShowNextElementDelegate OnShowNextElement;

		public delegate void OnShowPreviousElementDelegate(ViewModel viewModel);
		/// <summary>
		/// Raised by TryShowPreviousCollectionItem with the recycled instance, after it has
		/// received its new item.
		/// </summary>
		public event OnShowPreviousElementDelegate OnShowPreviousElement;

		/// <summary>
		/// Chooses which entry of _instances TrySelectSelectable focuses; First uses index zero,
		/// and ByIndex falls back to zero when the index is out of range.
		/// </summary>
		public enum SelectableNavigationSelectMode
		{
			ByIndex,
			First,
			Last
		}

		/// <summary>
		/// StorePoolPreAllocated pools the children already under the parent, as StoreDisabledItems
		/// does.
		/// </summary>
		public enum DisabledInstancesParentBehaviour
		{
			StoreDisabledItems,
			StorePoolRuntimeFill,
			StorePoolPreAllocated
		}

		[SerializeField] protected ViewModel _prefab;
		/// <summary>
		/// Batch size per frame for the pool coroutines, new instantiations and surplus disabling;
		/// zero or below turns batching off.
		/// </summary>
		[SerializeField] protected int _maxItemsToInstantiatePerFrame;
		/// <summary>
		/// When set, InterruptHandlingChanges runs for every new value, not only while a fill is in
		/// progress.
		/// </summary>
		[SerializeField] private bool _interruptCollectionHandling;
		/// <summary>
		/// When true, surplus instances are all disabled in the same frame instead of in batches of
		/// _maxItemsToInstantiatePerFrame.
		/// </summary>
		[SerializeField] protected bool _shouldDisableAllItemsPerFrame = false;
		/// <summary>
		/// When null, no pool is built at start-up, and Cleanup destroys instances instead of
		/// keeping them.
		/// </summary>
		[SerializeField] private Transform _disabledInstancesParent;

		[HideInInspector][SerializeField] private DisabledInstancesParentBehaviour _disabledInstancesParentBehaviour = DisabledInstancesParentBehaviour.StoreDisabledItems;
		[HideInInspector][SerializeField] private bool _isCollectionLoopable;
		/// <summary>
		/// Target child count for the holding parent in StorePoolRuntimeFill mode; in loopable mode
		/// it also sets the window width.
		/// </summary>
		[HideInInspector][SerializeField] private int _numberOfRuntimeFillInstances = 10;
		[HideInInspector][SerializeField] private bool _shouldLinkSelectableNavigation;
		[HideInInspector][SerializeField] private bool _allowNavigationLoop = true;
		[HideInInspector][SerializeField] private bool _isCollectionHorizontal;
		[HideInInspector][SerializeField] private SelectableNavigationSelectMode _selectableNavigationSelectMode;
		[HideInInspector][SerializeField] private int _selectableNavigationSelectIndex;
		/// <summary>
		/// Kept so that InterruptHandlingChanges can stop the running fill.
		/// </summary>
		private Coroutine _handleChangedCoroutine;
		private bool _isHandlingNewValue;
		/// <summary>
		/// Holds a value received while inactive or before Start; Start or OnEnable replays it.
		/// </summary>
		private IEnumerable _pendingNewValue;
		/// <summary>
		/// Holds the value the current coroutine is filling, so that OnDisable can requeue it.
		/// </summary>
		private IEnumerable _handlingValue;
		
		private bool _hasStarted;
		/// <summary>
		/// Index i shows item i, except in loopable mode, where the mapping is rotated by
		/// FirstElementOnPoolIndex.
		/// </summary>
		protected List<ViewModel> _instances = new List<ViewModel>();
		/// <summary>
		/// In loopable mode, every item of the last value, including those outside the window; it
		/// is read when the window moves.
		/// </summary>
		private List<object> _elements;

		/// <summary>
		/// Number of pooled instances in loopable mode, which is also the window width.
		/// </summary>
		private int _loopCollectionSize;

		public ViewModel Prefab => _prefab;

		public bool IsCollectionLoopable
		{
			get => _isCollectionLoopable;
			private set => _isCollectionLoopable = value;
		}

		public int CollectionSize { get; private set; }
		/// <summary>
		/// Item indexes of the first and last visible items; they are set to zero and pool size
		/// minus one at loopable init and are shifted together by the next and previous methods.
		/// </summary>
		public int FirstElementOnScreenIndex { get; private set; }
		public int LastElementOnScreenIndex { get; private set; }
		/// <summary>
		/// Slots in _instances that hold the window's first and last items; they move modulo
		/// LoopableCollectionSize.
		/// </summary>
		public int FirstElementOnPoolIndex { get; private set; }
		public int LastElementOnPoolIndex { get; private set; }
		public bool IsCollectionReady { get; private set; }
		public int LoopableCollectionSize => _loopCollectionSize;
		/// <summary>
		/// Reads _elements, which is filled only in loopable mode.
		/// </summary>
		public bool ShouldShowNextItem => LastElementOnScreenIndex < _elements.Count - 1;
		public bool ShouldShowPreviousItem => FirstElementOnScreenIndex > 0;

		private Selectable _firstSelectable;
		private Selectable _lastSelectable;

		/// <summary>
		/// Counts the instances disabled in the last fill and is used to tell static children apart
		/// from item children.
		/// </summary>
		private int _numberOfDisabledElements = 0;
		private bool _collectionInitialised;
		private bool _isInitialising;

		public bool IsHandlingANewValue => _isHandlingNewValue;
		public bool IsCollectionInitialised => _collectionInitialised;

		private void Awake()
		{
			InitCollection();
		}

		/// <summary>
		/// Does nothing without a holding parent, once done, or while already running; an inactive
		/// object cannot start a coroutine, so OnEnable calls this again.
		/// </summary>
		private void InitCollection()
		{
			if (_disabledInstancesParent != null && !_collectionInitialised && !_isInitialising)
			{
				_isInitialising = true;

				if (_disabledInstancesParentBehaviour == DisabledInstancesParentBehaviour.StorePoolRuntimeFill)
				{
					if (gameObject.activeInHierarchy)
					{
						StartCoroutine(InitStorePoolRuntimeFill());
					}
				}
				else if (_disabledInstancesParentBehaviour == DisabledInstancesParentBehaviour.StoreDisabledItems || _disabledInstancesParentBehaviour == DisabledInstancesParentBehaviour.StorePoolPreAllocated)
				{
					if (gameObject.activeInHierarchy)
					{
						StartCoroutine(InitStoreDisabledItems());
					}
				}
			}
		}

		private IEnumerator InitStorePoolRuntimeFill()
		{
			int numItemsInstantiatedThisFrame = 0;

			// Counts every child of the holding parent, so children already there reduce how many
			// are created; for example, 3 existing children with a target of 10 adds 7.
			while (_disabledInstancesParent.transform.childCount < _numberOfRuntimeFillInstances)
			{
				if (_maxItemsToInstantiatePerFrame > 0 && numItemsInstantiatedThisFrame >= _maxItemsToInstantiatePerFrame)
				{
					numItemsInstantiatedThisFrame = 0;
					yield return null;
				}

				ViewModel instance = Instantiate(_prefab, transform);

				if (instance != null)
				{
					instance.gameObject.SetActive(false);
					_instances.Add(instance);
					instance.transform.SetParent(_disabledInstancesParent.transform);
				}

				numItemsInstantiatedThisFrame++;
			}

			// The window width uses the target count, not the number of entries added to
			// _instances.
			TrySetLoopableCollectionIndexes(_numberOfRuntimeFillInstances);

			_collectionInitialised = true;
			_isInitialising = false;
		}

		private IEnumerator InitStoreDisabledItems()
		{
			int numItemsInstantiatedThisFrame = 0;

			// Adopts the existing children as the pool; children without a ViewModel are skipped
			// but still count towards the per-frame batch.
			for (int i = 0; i < _disabledInstancesParent.transform.childCount; i++)
			{
				if (_maxItemsToInstantiatePerFrame > 0 && numItemsInstantiatedThisFrame >= _maxItemsToInstantiatePerFrame)
				{
					numItemsInstantiatedThisFrame = 0;
					yield return null;
				}

				ViewModel instance = _disabledInstancesParent.transform.GetChild(i).GetComponent<ViewModel>();

				if (instance != null)
				{
					instance.gameObject.SetActive(false);
					_instances.Add(instance);
				}

				numItemsInstantiatedThisFrame++;
			}

			TrySetLoopableCollectionIndexes(_disabledInstancesParent.transform.childCount);

			_collectionInitialised = true;
			_isInitialising = false;
		}

		/// <summary>
		/// Only in loopable mode: the window starts at item 0 and covers the whole pool, so 10
		/// instances show items 0 to 9 on pool slots 0 to 9.
		/// </summary>
		private void TrySetLoopableCollectionIndexes(int maxInstances)
		{
			if (IsCollectionLoopable)
			{
				FirstElementOnScreenIndex = 0;
				FirstElementOnPoolIndex = 0;
				LastElementOnScreenIndex = maxInstances - 1;
				LastElementOnPoolIndex = maxInstances - 1;

				_loopCollectionSize = maxInstances;
			}
		}

		/// <summary>
		/// A value set before Start is handled only now, after the base start-up.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			_hasStarted = true;
			
			if (_pendingNewValue != null)
			{
				InitHandleNewValueCoroutine(_pendingNewValue);
				_pendingNewValue = null;
			}
		}

		private void OnEnable()
		{
			if (!_collectionInitialised)
			{
				InitCollection();
			}
			
			// Replays a value that arrived while disabled, or one that OnDisable requeued; before
			// Start it is left for Start.
			if (_hasStarted && _pendingNewValue != null)
			{
				InitHandleNewValueCoroutine(_pendingNewValue);
				_pendingNewValue = null;
			}
		}

		private void OnDisable()
		{
			// A coroutine halted by disabling never clears these flags itself. Without this reset,
			// HandleNewValue would wait forever on _isInitialising. A fill cut short is queued
			// again, so OnEnable runs it in full.
			if (_isHandlingNewValue)
			{
				_pendingNewValue = _handlingValue;
			}

			_isHandlingNewValue = false;
			_isInitialising = false;
		}

		protected override void HandleChanged(IEnumerable value)
		{
			// A null value stops any fill, drops the pending value and empties the view.
			if (value == null)
			{
				InterruptHandlingChanges();
				_pendingNewValue = null;
				Cleanup();
				return;
			}

			if (isActiveAndEnabled)
			{
				InitHandleNewValueCoroutine(value);
			}
			else
			{
				// Coroutines cannot start on an inactive object, so the value waits for OnEnable.
				_pendingNewValue = value;
			}
		}

		/// <summary>
		/// A fill still in progress is stopped before the new one starts.
		/// </summary>
		private void InitHandleNewValueCoroutine(IEnumerable enumerable)
		{
			if (_interruptCollectionHandling || _isHandlingNewValue)
			{
				InterruptHandlingChanges();
			}

			_handlingValue = enumerable;
			_handleChangedCoroutine = StartCoroutine(HandleNewValue(enumerable));
		}

		private IEnumerator HandleNewValue(IEnumerable enumerable)
		{
			_isHandlingNewValue = true;
			OnHandlingNewValue?.Invoke();

			// Waits for the pool coroutine, so that items land on the prefilled instances rather
			// than on new ones.
			if (_isInitialising)
			{
				yield return new WaitWhile(() => _isInitialising);
			}

			// The full item list is rebuilt for each value in loopable mode.
			if (IsCollectionLoopable)
			{
				_elements = new List<object>();
			}

			_firstSelectable = null;
			_lastSelectable = null;
			_numberOfDisabledElements = 0;

			int count = 0;
			int numItemsInstantiatedThisFrame = 0;
			bool skipItem = false;

			foreach (object item in enumerable)
			{
				// In loopable mode, items outside the window get no instance but are still stored
				// in _elements.
				if (IsCollectionLoopable && (count < FirstElementOnScreenIndex || LastElementOnScreenIndex < count))
				{
					skipItem = true;
				}
				else
				{
					skipItem = false;
				}

				if (!skipItem)
				{
					// Checked before each visible item, but only new instantiations add to the
					// count, so reusing pooled instances never yields.
					if (_maxItemsToInstantiatePerFrame > 0 && numItemsInstantiatedThisFrame >= _maxItemsToInstantiatePerFrame)
					{
						numItemsInstantiatedThisFrame = 0;
						yield return null;
					}

					// Gives the item's position within the window; for example, window start 3,
					// pool start 2, pool size 5 and item 4 give position 1 and instance (2+1)%5 =
					// 3.
					int conditionCount = IsCollectionLoopable ? count - FirstElementOnScreenIndex : count;
					ViewModel currentViewModel;

					// Reuses a pooled instance when one exists for this position; otherwise one is
					// created from the prefab and added to the pool.
					if (conditionCount < _instances.Count)
					{
						int instancesIndex = IsCollectionLoopable ?
							NonNegativeRemainder(FirstElementOnPoolIndex + conditionCount, LoopableCollectionSize) :
							conditionCount;

						currentViewModel = _instances[instancesIndex];
						currentViewModel.gameObject.SetActive(true);

						// Pulls a reused instance back out of the holding parent.
						if (_disabledInstancesParent != null && currentViewModel.transform.parent == _disabledInstancesParent)
						{
							currentViewModel.transform.SetParent(transform);
						}
					}
					else
					{
						currentViewModel = Instantiate(_prefab, transform);
						_instances.Add(currentViewModel);
						numItemsInstantiatedThisFrame++;
					}

					TryLinkSelectableNavigationFromCollectionElements(currentViewModel);
					// Clears the instance's previous item before it receives the new one.
					currentViewModel.Cleanup();
					currentViewModel.SetData(item);
				}

				if (IsCollectionLoopable)
				{
					if (_elements == null)
					{
						_elements = new List<object>();
					}

					if (_elements.Count > count)
					{
						_elements[count] = item;
					}
					else
					{
						_elements.Add(item);
					}
				}

				count++;
			}

			CollectionSize = count;

			int numItemsDisabledThisFrame = 0;

			// Every instance past the item count is surplus: it is hidden, parked under the
			// holding parent if there is one, and taken out of the navigation chain.
			for (int i = count; i < _instances.Count; i++)
			{
				if (!_shouldDisableAllItemsPerFrame && _maxItemsToInstantiatePerFrame > 0 && numItemsDisabledThisFrame >= _maxItemsToInstantiatePerFrame)
				{
					numItemsDisabledThisFrame = 0;
					yield return null;
				}

				ViewModel viewModel = _instances[i];
				viewModel.gameObject.SetActive(false);

				if (_disabledInstancesParent != null)
				{
					viewModel.transform.SetParent(_disabledInstancesParent);
				}

				TryDisableSelectableNavigationFromCollectionElements(viewModel);
				numItemsDisabledThisFrame++;
				_numberOfDisabledElements++;
			}
			
			if (_shouldLinkSelectableNavigation)
			{
				yield return new WaitForEndOfFrame();
			}

			// Static children are linked after the item chain is complete, because they are
			// prepended ahead of _firstSelectable.
			TryLinkSelectableNavigationFromStaticElements();
			TrySelectSelectable();
			TrySetLoopNavigation();
			OnSelectableElementsReady?.Invoke();

			// Waits until this transform has at least as many children as visible items; a pool of
			// 10 with 4 items waits for 4, and static children also count.
			yield return new WaitUntil(() => transform.childCount >= (IsCollectionLoopable ? Mathf.Min(LoopableCollectionSize, CollectionSize) : CollectionSize));

			IsCollectionReady = true;
			OnCollectionReady?.Invoke(true);
			// The base OnHandleFinish clears _isHandlingNewValue; while that flag stays set,
			// OnDisable requeues the value for the next enable.
			OnHandleFinish();
		}

		protected virtual void OnHandleFinish()
		{
			_isHandlingNewValue = false;
		}

		/// <summary>
		/// Stops only a coroutine it holds a handle to, and clears _isHandlingNewValue only in that
		/// case.
		/// </summary>
		private void InterruptHandlingChanges()
		{
			if (_handleChangedCoroutine != null)
			{
				StopCoroutine(_handleChangedCoroutine);
				_handleChangedCoroutine = null;
				_isHandlingNewValue = false;
			}
		}

		/// <summary>
		/// With a holding parent, instances are parked and kept for reuse; without one, they are
		/// destroyed and the pool list is emptied.
		/// </summary>
		private void Cleanup()
		{
			foreach (var viewModel in _instances)
			{
				if (_disabledInstancesParent != null)
				{
					viewModel.transform.SetParent(_disabledInstancesParent);
					viewModel.gameObject.SetActive(false);
				}
				else
				{
					Destroy(viewModel.gameObject);
				}
			}

			if (_disabledInstancesParent == null)
			{
				_instances.Clear();
			}

			CollectionSize = 0;
			_numberOfDisabledElements = 0;
			_firstSelectable = null;
			_lastSelectable = null;

			if (IsCollectionLoopable)
			{
				_elements?.Clear();
			}

			IsCollectionReady = false;
			OnCollectionReady?.Invoke(false);
		}

		/// <summary>
		/// Recycles the instance holding the first visible item as the new last one; with pool 5
		/// showing items 0 to 4 from slot 0, slot 0 moves to the end, the pool ends become slots 1
		/// and 0, and slot 0 now shows item 5.
		/// </summary>
		public bool TryShowNextCollectionItem()
		{
			if (ShouldShowNextItem)
			{
				ViewModel viewModel = _instances[FirstElementOnPoolIndex];
				viewModel.gameObject.transform.SetAsLastSibling();

				FirstElementOnPoolIndex = NonNegativeRemainder(FirstElementOnPoolIndex + 1, LoopableCollectionSize);
				LastElementOnPoolIndex = NonNegativeRemainder(LastElementOnPoolIndex + 1, LoopableCollectionSize);

				FirstElementOnScreenIndex = FirstElementOnScreenIndex + 1;
				LastElementOnScreenIndex = LastElementOnScreenIndex + 1;

				viewModel.Cleanup();
				viewModel.SetData(_elements[LastElementOnScreenIndex]);

				OnShowNextElement?.Invoke(viewModel);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Mirrors the next step: the instance holding the last visible item moves in front of the
		/// other pool instances and receives the new first item.
		/// </summary>
		public bool TryShowPreviousCollectionItem()
		{
			if (ShouldShowPreviousItem)
			{
				ViewModel viewModel = _instances[LastElementOnPoolIndex];
				// Takes the pool instances to be the last children; 2 other children and a pool of
				// 5 give sibling index 2.
				int siblingIndex = gameObject.transform.childCount - LoopableCollectionSize;

				viewModel.gameObject.transform.SetSiblingIndex(siblingIndex);

				FirstElementOnPoolIndex = NonNegativeRemainder(FirstElementOnPoolIndex - 1, LoopableCollectionSize);
				LastElementOnPoolIndex = NonNegativeRemainder(LastElementOnPoolIndex - 1, LoopableCollectionSize);

				FirstElementOnScreenIndex = FirstElementOnScreenIndex - 1;
				LastElementOnScreenIndex = LastElementOnScreenIndex - 1;

				viewModel.Cleanup();
				viewModel.SetData(_elements[FirstElementOnScreenIndex]);

				OnShowPreviousElement?.Invoke(viewModel);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Hides instances at the ends of the window so that requiredElementsNumber stay visible,
		/// walking the pool in screen order from FirstElementOnPoolIndex.
		/// </summary>
		public void TryDisableNonRequiredElements(int requiredElementsNumber, bool shouldDisableLeftElements = true, bool shouldDisableRightElements = true)
		{
			if (requiredElementsNumber < LoopableCollectionSize)
			{
				int elementsToDisable = LoopableCollectionSize - requiredElementsNumber;

				// With pool 10 and 5 required, 5 are left to hide; 5 / 2 is 2 in integer division,
				// so 2 go on the left and 3 on the right.
				int leftSideCount = Mathf.CeilToInt(elementsToDisable / 2);
				int leftCountToKeep = leftSideCount;

				int rightSideCount = elementsToDisable - leftSideCount;
				int rightCountToKeepFrom = LoopableCollectionSize - rightSideCount;

				for (int i = 0; i < LoopableCollectionSize; i++)
				{
					int conditionIndex = NonNegativeRemainder(FirstElementOnPoolIndex + i, LoopableCollectionSize);
					ViewModel viewModel = _instances[conditionIndex];

					// Either side's hiding can be turned off; instances not hidden are reactivated
					// if needed.
					if ((shouldDisableLeftElements && i < leftCountToKeep) || (shouldDisableRightElements && i >= rightCountToKeepFrom))
					{
						if (viewModel.gameObject.activeInHierarchy)
						{
							viewModel.gameObject.SetActive(false);
						}
					}
					else
					{
						if (!viewModel.gameObject.activeInHierarchy)
						{
							viewModel.gameObject.SetActive(true);
						}
					}
				}
			}
		}

		public bool IsIndexOnScreen(int index)
		{
			return index >= FirstElementOnScreenIndex && index <= LastElementOnScreenIndex;
		}

		/// <summary>
		/// Wraps an index around the pool ring and counts negatives back from the end; -1 with 5
		/// gives 5 - 1 = 4, and 7 with 5 gives 2.
		/// </summary>
		private int NonNegativeRemainder(int index, int maxNumber)
		{
			if (index < 0)
			{
				return maxNumber - (Mathf.Abs(index) % maxNumber);
			}
			else
			{
				return index % maxNumber;
			}
		}

		/// <summary>
		/// Treats the first childCount minus (disabled + item count) children as static; 7 children
		/// with 4 items and 1 disabled give 2 static children, whose active Selectables join the
		/// chain.
		/// </summary>
		private void TryLinkSelectableNavigationFromStaticElements()
		{
			if (_shouldLinkSelectableNavigation)
			{
				if (transform.childCount > _numberOfDisabledElements + CollectionSize)
				{
					int staticChildrenCount = transform.childCount - (_numberOfDisabledElements + CollectionSize);
					var activeSelectables = new List<Selectable>();

					for (int i = 0; i < staticChildrenCount; i++)
					{
						Transform child = transform.GetChild(i);

						if (child != null && child.gameObject.activeInHierarchy)
						{
							Selectable sel = child.GetComponent<Selectable>();

							if (sel != null)
							{
								activeSelectables.Add(sel);
							}
						}
					}

					if (activeSelectables.Count > 0)
					{
						TryLinkStaticSelectablesNavigation(activeSelectables);

					}
				}
			}
		}

		private void TryLinkSelectableNavigationFromCollectionElements(ViewModel viewModel)
		{
			if (_shouldLinkSelectableNavigation)
			{
				Selectable selectable = viewModel.gameObject.GetComponent<Selectable>();

				if (selectable != null)
				{
					TryLinkSelectableNavigation(selectable);
				}
			}
		}

		/// <summary>
		/// Walks backwards and puts each static selectable in front of _firstSelectable, so the
		/// chain runs static0, static1, then the first item; Navigation is a struct, so each copy
		/// is edited and assigned back.
		/// </summary>
		private void TryLinkStaticSelectablesNavigation(List<Selectable> selectables)
		{
			if (_shouldLinkSelectableNavigation)
			{
				for (int i = selectables.Count - 1; i >= 0; i--)
				{
					Selectable thisSelectable = selectables[i];
					Navigation firstSelectableNavigation = new Navigation();

					if (_firstSelectable != null)
					{
						firstSelectableNavigation = _firstSelectable.navigation;
					}

					Navigation lastSelectableNavigation = thisSelectable.navigation;
					firstSelectableNavigation.mode = Navigation.Mode.Explicit;
					lastSelectableNavigation.mode = Navigation.Mode.Explicit;

					if (_isCollectionHorizontal)
					{
						firstSelectableNavigation.selectOnLeft = thisSelectable;
						lastSelectableNavigation.selectOnRight = _firstSelectable;
					}
					else
					{
						firstSelectableNavigation.selectOnUp = thisSelectable;
						lastSelectableNavigation.selectOnDown = _firstSelectable;
					}

					if (_firstSelectable != null)
					{
						_firstSelectable.navigation = firstSelectableNavigation;
					}

					thisSelectable.navigation = lastSelectableNavigation;
					_firstSelectable = thisSelectable;
				}
			}
		}

		/// <summary>
		/// Appends to the chain: the previous last selectable and this one point at each other
		/// along the set axis, and the first one seen becomes _firstSelectable.
		/// </summary>
		private void TryLinkSelectableNavigation(Selectable selectable)
		{
			if (_shouldLinkSelectableNavigation)
			{
				if (_lastSelectable != null)
				{
					Navigation lastSelectableNavigation = _lastSelectable.navigation;
					Navigation thisSelectableNavigation = selectable.navigation;

					lastSelectableNavigation.mode = Navigation.Mode.Explicit;
					thisSelectableNavigation.mode = Navigation.Mode.Explicit;

					if (_isCollectionHorizontal)
					{
						lastSelectableNavigation.selectOnRight = selectable;
						thisSelectableNavigation.selectOnLeft = _lastSelectable;
					}
					else
					{
						lastSelectableNavigation.selectOnDown = selectable;
						thisSelectableNavigation.selectOnUp = _lastSelectable;
					}

					_lastSelectable.navigation = lastSelectableNavigation;
					selectable.navigation = thisSelectableNavigation;
				}
				else
				{
					_firstSelectable = selectable;
				}

				_lastSelectable = selectable;
			}
		}

		private void TryDisableSelectableNavigationFromCollectionElements(ViewModel viewModel)
		{
			if (_shouldLinkSelectableNavigation)
			{
				Selectable selectable = viewModel.gameObject.GetComponent<Selectable>();

				if (selectable != null)
				{
					TryDisableSelectableNavigation(selectable);
				}
			}
		}

		/// <summary>
		/// Splices this selectable out by pointing its neighbours at each other; its own navigation
		/// is left unchanged.
		/// </summary>
		private void TryDisableSelectableNavigation(Selectable selectable)
		{
			if (_shouldLinkSelectableNavigation)
			{
				Navigation thisSelectableNavigation = selectable.navigation;
				Navigation nextNavigation = new Navigation();
				Navigation prevNavigation = new Navigation();
				Selectable next, prev;

				if (_isCollectionHorizontal)
				{
					next = thisSelectableNavigation.selectOnRight;
					prev = thisSelectableNavigation.selectOnLeft;

					if (next != null)
						nextNavigation = next.navigation;
					if (prev != null)
						prevNavigation = prev.navigation;

					prevNavigation.selectOnRight = next;
					nextNavigation.selectOnLeft = prev;

					if (selectable == _lastSelectable)
					{
						_lastSelectable = _lastSelectable = prevNavigation.selectOnLeft;
					}
				}
				else
				{
					next = thisSelectableNavigation.selectOnDown;
					prev = thisSelectableNavigation.selectOnUp;

					if (next != null)
						nextNavigation = next.navigation;
					if (prev != null)
						prevNavigation = prev.navigation;

					prevNavigation.selectOnDown = next;
					nextNavigation.selectOnUp = prev;

					if (selectable == _lastSelectable)
					{
						_lastSelectable = prevNavigation.selectOnUp;
					}
				}

				if (next != null)
				{
					next.navigation = nextNavigation;
				}

				if (prev != null)
				{
					prev.navigation = prevNavigation;
				}
			}
		}

		/// <summary>
		/// The index is into _instances, which may include disabled pool entries, so the target is
		/// selected only if its object is active.
		/// </summary>
		private void TrySelectSelectable()
		{
			if (_shouldLinkSelectableNavigation && _instances.Count > 0)
			{
				int indexToSelect = 0;

				if (_selectableNavigationSelectMode == SelectableNavigationSelectMode.ByIndex)
				{
					if (_selectableNavigationSelectIndex >= 0 && _selectableNavigationSelectIndex < _instances.Count)
					{
						indexToSelect = _selectableNavigationSelectIndex;
					}
				}
				else if (_selectableNavigationSelectMode == SelectableNavigationSelectMode.Last)
				{
					indexToSelect = _instances.Count - 1;
				}

				Selectable selectable = _instances[indexToSelect].gameObject.GetComponent<Selectable>();

				if (selectable != null && selectable.gameObject.activeInHierarchy)
				{
					selectable.Select();
				}
			}
		}

		/// <summary>
		/// Closes the chain into a loop between its two ends, and needs two different end
		/// selectables.
		/// </summary>
		private void TrySetLoopNavigation()
		{
			if (_shouldLinkSelectableNavigation && _allowNavigationLoop && _firstSelectable != null && _lastSelectable != null && _firstSelectable != _lastSelectable)
			{
				Navigation firstSelectableNavigation = _firstSelectable.navigation;
				Navigation lastSelectableNavigation = _lastSelectable.navigation;

				if (_isCollectionHorizontal)
				{
					firstSelectableNavigation.selectOnLeft = _lastSelectable;
					lastSelectableNavigation.selectOnRight = _firstSelectable;
				}
				else
				{
					firstSelectableNavigation.selectOnUp = _lastSelectable;
					lastSelectableNavigation.selectOnDown = _firstSelectable;
				}

				_firstSelectable.navigation = firstSelectableNavigation;
				_lastSelectable.navigation = lastSelectableNavigation;
			}
		}
	}
}
