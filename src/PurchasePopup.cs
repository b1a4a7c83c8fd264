/*
 * Drives the purchase popup. It fills prices from Purchaser, fades between the store view (ui) and
 * a parent check (parent), and buys productToBuy only after the parent answers a sum correctly.
 * Start fills prices, collects the renderers and texts under both roots, then shows the store view
 * at once. Switching views sets fromTime, and Update fades alphas over duration, disabling the
 * hidden root when done.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchasePopup : MonoBehaviour {

	public TextMesh fullPackPrice;
	public TextMesh salePercentage;
	public SpriteRenderer miniPackIcon;
	public TextMesh miniPackPrice;
	public TextMesh miniPackDescription;

	public ButtonPurchase miniPackButton;
	public ButtonPurchase fullPackButton;

	public Animator priceOff;

	public Sprite[] letters;

	public Transform ui;
	public Transform parent;

	public TextMesh question;
	public TextMesh[] options;


	public List<SpriteRenderer> uiSprites = new List<SpriteRenderer>();
	public List<SpriteRenderer> parentSprites = new List<SpriteRenderer>();
	public List<TextMesh> uiTexts = new List<TextMesh>();
	public List<TextMesh> parentTexts = new List<TextMesh>();

	/// <summary>
	/// -1 means no fade is running; otherwise this is the fade's start time.
	/// </summary>
	private float fromTime = -1;
	private float duration = 0.5f;

	/// <summary>
	/// True when the store view is the target of the fade, false when the parent check is.
	/// </summary>
	private bool isUI = true;
	private int correct = 0;

	public static string productToBuy;



	void Start () {
		UpdatePrice();
		Initialize();
		ShowUI();
	}

	public void UpdateMiniPack() {
		if (!Purchaser.main.IsInitialized()) {
			return;
		}

		// The selected level indexes both the letter sprite and the letter: level 2 gives the C
		// icon, "Only letter C" and a product id ending in "c".
		miniPackIcon.sprite = letters[LevelList.selectedLevel];
		miniPackDescription.text = "Only letter " + ((char)('A'+LevelList.selectedLevel)).ToString();
		
		miniPackButton.productId = "com.kins.dranozo." + ((char)('a'+LevelList.selectedLevel)).ToString();

		UnityEngine.Purchasing.Product product = Purchaser.main.GetProduct(miniPackButton.productId);
		miniPackPrice.text = product.metadata.localizedPriceString;
	}

	public void UpdatePrice() {
		if (!Purchaser.main.IsInitialized()) {
			return;
		}

		UnityEngine.Purchasing.Product product = Purchaser.main.GetProduct(Purchaser.kProductIdFullPackage);
		UnityEngine.Purchasing.Product gift = Purchaser.main.GetProduct(Purchaser.kProductIdGiftPackage);
		UnityEngine.Purchasing.Product sale = Purchaser.main.GetProduct(Purchaser.kProductIdSalePackage);

		if (!product.hasReceipt && !gift.hasReceipt && sale.hasReceipt) {
		}

		// A redeemed code takes priority over a running sale. Both swap the full pack button to a
		// cheaper product and show the old and new prices.
		if (PlayerPrefs.GetInt("Redeem") == 1) {
			salePercentage.transform.parent.gameObject.SetActive(true);
			
			fullPackButton.productId = Purchaser.kProductIdGiftPackage;
			fullPackPrice.text = product.metadata.localizedPriceString + " -> " + gift.metadata.localizedPriceString;

			// The discount rounds to the nearest 5%: a price of 10 with a gift price of 7 gives
			// 7*20/10 = 14, then 14*5 = 70, so 30% off.
			int sp = 100 - (Mathf.RoundToInt(((float)gift.metadata.localizedPrice * 20.0f) / (float) product.metadata.localizedPrice) * 5);
			salePercentage.text = sp.ToString() + "%\noff";			
		} else if (Gift.sale == 1) {
			salePercentage.transform.parent.gameObject.SetActive(true);
			
			fullPackButton.productId = Purchaser.kProductIdSalePackage;
			fullPackPrice.text = product.metadata.localizedPriceString + " -> " + sale.metadata.localizedPriceString;

			int sp = 100 - (Mathf.RoundToInt(((float)sale.metadata.localizedPrice * 20.0f) / (float) product.metadata.localizedPrice) * 5);
			salePercentage.text = sp.ToString() + "%\noff";			
		} else {
			fullPackButton.productId = Purchaser.kProductIdFullPackage;
			fullPackPrice.text = product.metadata.localizedPriceString;

			salePercentage.transform.parent.gameObject.SetActive(false);
		}
	}
	
	public void NewPriceEffect() {
		priceOff.SetTrigger("show");
	}

	private void Initialize() {
		uiSprites = SearchComponent<SpriteRenderer>(ui);
		uiTexts = SearchComponent<TextMesh>(ui);
		parentSprites = SearchComponent<SpriteRenderer>(parent);
		parentTexts = SearchComponent<TextMesh>(parent);
	}


	/// <summary>
	/// Depth-first walk that adds the node's first T, if any, then its children's results, so each
	/// parent comes before its descendants.
	/// </summary>
	private List<T> SearchComponent<T>(Transform t) {
		List<T> list = new List<T>();
		if (t.GetComponents<T>().Length > 0) {
			list.Add(t.GetComponent<T>());
		}

		for (int i = 0; i < t.childCount; ++i) {
			List<T> children = SearchComponent<T>(t.GetChild(i));
			for (int j = 0; j < children.Count; ++j) {
				list.Add(children[j]);
			}
		}

		return list;
	}


	public void ShowUI() {
		ShowUIAnimated(false);
	}

	public void ShowUIAnimated(bool animated) {
		ui.gameObject.SetActive(true);
		isUI = true;
		if (!animated) {
			// Backdating by a second exceeds the 0.5 second duration, so the next Update jumps
			// straight to the finished state.
			fromTime = Time.time - 1;
		} else {
			fromTime = Time.time;
		}
	}

	public void ShowParent() {
		parent.gameObject.SetActive(true);
		fromTime = Time.time;
		isUI = false;
		
		int a = Random.Range(30,100);
		int b = Random.Range(30,100);
		question.text = a + " + " + b + " =  ?";

		for (int i = 0; i < options.Length; ++i) {
			options[i].text = Random.Range(60,200).ToString();
		}
		correct = Random.Range(0, options.Length);
		// correct stores the slot that Answer compares against.
		options[correct].text = (a+b).ToString();
	}
	
	void Update () {
		if (fromTime != -1) {
			// a runs from 0 to 1 over the fade. The store view gets alpha a and the parent check
			// 1-a, reversed when showing the parent.
			float a = (Time.time - fromTime) / duration;
			
			// At the end a is clamped to 1, and the root faded to zero alpha is deactivated.
			if (Time.time - fromTime > duration) {
				a = 1;
				fromTime = -1;
				if (isUI) {
					parent.gameObject.SetActive(false);
				} else {
					ui.gameObject.SetActive(false);
				}
			}

			if (!isUI) {
				a = 1 - a;
			}

			for (int i = 0; i < uiSprites.Count; ++i) {
				uiSprites[i].color = new Color(uiSprites[i].color.r, uiSprites[i].color.g, uiSprites[i].color.b, a);
			}

			for (int i = 0; i < uiTexts.Count; ++i) {
				uiTexts[i].color = new Color(uiTexts[i].color.r, uiTexts[i].color.g, uiTexts[i].color.b, a);
			}

			for (int i = 0; i < parentSprites.Count; ++i) {
				parentSprites[i].color = new Color(parentSprites[i].color.r, parentSprites[i].color.g, parentSprites[i].color.b, 1-a);
			}
			
			for (int i = 0; i < parentTexts.Count; ++i) {
				parentTexts[i].color = new Color(parentTexts[i].color.r, parentTexts[i].color.g, parentTexts[i].color.b, 1-a);
			}
		}
	}

	public void Answer(int id) {
		if (id == correct) {
			// busy is set before buying, and the store view fades back in whichever way the answer
			// went.
			ButtonPurchase.busy = true;
			ShowUIAnimated(true);
			Purchaser.main.BuyProductID(productToBuy);
			SoundController.main.activityCorrect.Play();
		} else {
			ShowUIAnimated(true);
			SoundController.main.activityIncorrect.Play();
		}
	}
}
