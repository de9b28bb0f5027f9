/*
 * Drives one carousel item for a placeable object by holding its Guid, carousel position, sprites,
 * cost and stock, and switching its UI to match. SetValues fills the fields and images, then runs
 * SetCost and SetStock. Those two can also be called alone later to refresh the display. The Guid
 * is kept as serialized raw bytes plus a cached Guid that is decoded on first read.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class LevelEditorCarrouselId : MonoBehaviour
{
    [Space(10f)]
    public int IndexInCarousel = 0;

    [HideInNormalInspector] public byte[] _ObjectIdentifier_raw;
    
    private Guid _ObjectIdentifier = Guid.Empty;
    public Image disabledImage = null;
    public Image activeImage = null;
    public GameObject tintImage = null;

    [Header("Cost")]
    [SerializeField]
    private TextMeshProUGUI disablesCostText = null;
    [SerializeField]
    private TextMeshProUGUI activeCostText = null;
    [SerializeField]
    private Image[] coinImages = null;
    public int Cost = 0;
    public bool IsCostDynamic = false;
    
    [Header("Stock")]
    [SerializeField]
    private TextMeshProUGUI[] stockTexts = null;
    [SerializeField]
    private GameObject[] stockContainerAvail = null;
    [SerializeField]
    private GameObject[] stockContainerUnavail = null;

    public Guid ObjectIdentifier
    {
        get
        {
            // Guid.Empty doubles as "not decoded yet", so the raw bytes are parsed on the first
            // read. The Guid constructor throws if the bytes are null or not 16 long.
            if (_ObjectIdentifier == Guid.Empty)
            {
                _ObjectIdentifier = new Guid(_ObjectIdentifier_raw);
            }

            return _ObjectIdentifier;
        }
        set
        {
            // The raw bytes and the cached Guid are both written, so later reads return the new value.
            _ObjectIdentifier_raw = value.ToByteArray();
            _ObjectIdentifier = value;
        }
    }

    public void SetValues(int carouselIndex, Guid objectIdentifier, Sprite activeSprite, Sprite disabledSprite, 
                          int cost, bool isCostDynamic, int stock, bool usingStock)
    {
        IndexInCarousel = carouselIndex;
        ObjectIdentifier = objectIdentifier;
        activeImage.sprite = activeSprite;
        disabledImage.sprite = disabledSprite;
        IsCostDynamic = isCostDynamic;

        SetCost(cost);
        SetStock(stock, usingStock);
    }
    
    public void SetCost(int cost, LevelEditorPlaceableObject lepo = null)
    {
        // If the placeable has a secondary-prefab variant, the passed cost is replaced by the cost
        // the variant's owner calculates for the secondary object.
        if (Albenia.Framework.Helpers.IsNotNull(lepo))
        {
            var variant = lepo.ObjectData.Owner.GetVariant<ScriptableObjects.PlaceableVariant_SecondaryPrefab>();
            if(variant != null)
            {
                cost = variant.Owner.GetCostHandler().GetCalculatedCost(lepo.SecondaryPlaceableObject, true);
            }
        }
        
        // The stored cost is written only while it is still 0, so the first nonzero cost sticks.
        // For example, SetCost(5) followed by SetCost(8) keeps showing 5.
        if (this.Cost == 0 && cost != 0)
        {
            this.Cost = cost;
        }
        
        activeCostText.SetText(this.Cost.ToString());
        disablesCostText.SetText(this.Cost.ToString());

        // A cost of zero or below hides both cost labels and every coin image.
        bool hidden = this.Cost <= 0;

        activeCostText.gameObject.SetActive(!hidden);
        disablesCostText.gameObject.SetActive(!hidden);

        foreach (var coinImage in coinImages)
        {
            coinImage.gameObject.SetActive(!hidden);
        }
    }

    public void SetStock(int stock, bool usingStock)
    {
        // When stock is used, one container set shows: the available set above 0, the unavailable
        // set at 0 or below. With usingStock false, both sets are hidden.
        foreach (var container in stockContainerAvail)
        {
            container.gameObject.SetActive(usingStock && stock > 0);
        }
        
        foreach (var container in stockContainerUnavail)
        {
            container.gameObject.SetActive(usingStock && stock <= 0);
        }

        if (usingStock)
        {
            foreach (TextMeshProUGUI stockText in stockTexts)
            {
                stockText.SetText(stock.ToString());
                // Rebuilds the parent layout of the text at once, so it resizes to the new number
                // in the same frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(stockText.transform.parent.GetComponent<RectTransform>());
            }
        }
    }
}
