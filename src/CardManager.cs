/*
 * Builds every flashcard from parallel arrays indexed by card, points each card's transition at
 * either a scene name or an asset bundle, and flips a card face-up when its PlayerPrefs key is
 * set. It counts the unlocked cards. When all are unlocked, it finishes rabbit step 0, unless the
 * player came from revision. The static returnFromCard and lastUnlock carry state across scene
 * loads, so the completion popup appears only on the return that completes the set.
 */
using UnityEngine;
using System.Collections;

public class CardManager : MonoBehaviour
{
    public static string activeCardPref;
    public static bool returnFromCard;
    public static int lastUnlock;
    public string assetBundlePrefix;
    public Card[] cards;
    public Color[] bgColors;
    public Color[] textColors;

    public string[] screens;
    public Sprite[] sprites;
    public Vector3[] positions;
    public Vector3[] scales;
    public string[] texts;
    public Sprite[] backs;

    public AudioClip preSound;

    void Start()
    {
        if(SoundController.main != null)
        {
            SoundController.main.preFlashCard.clip = preSound;
        }

        int unlockCount = 0;
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].background.color = textColors[i];
            cards[i].text.color = Color.white;

            SceneTransition trans = cards[i].GetComponent<SceneTransition>();
            trans.isFlashCard = true;
            // The check below reads "flashcard<selected>/" + pref. That matches the key
            // TapActivity writes from the active scene name, which is the screen name here or
            // "flashcard<selected>-<i>" when loading from a bundle.
            string pref = "flashcard" + FlashCardPlaceHolder.selected + "-" + i;

            if (assetBundlePrefix == string.Empty)
            {
                trans.sceneName = screens[i];
                pref = screens[i];
            }
            else
            {
                trans.assetBundleName = assetBundlePrefix + i;
                trans.levelName = "flashcard" + FlashCardPlaceHolder.selected + "-" + i;
            }

            cards[i].icon.sprite = sprites[i];
            cards[i].shadow.sprite = sprites[i];
            cards[i].icon.transform.localPosition = positions[i];
            cards[i].icon.transform.localScale = scales[i];
            cards[i].shadow.transform.position = cards[i].icon.transform.position + new Vector3(0.03f, -0.06f, 0.1f);
            // Backs repeat in a cycle: with 3 backs, card 4 gets backs[1].
            cards[i].backSprite.sprite = backs[i % backs.Length];
            cards[i].backSprite.color = textColors[i];

            cards[i].text.text = texts[i];

            if(PlayerPrefs.GetInt("flashcard" + FlashCardPlaceHolder.selected + "/" + pref) > 0)
            {
                cards[i].backSprite.gameObject.SetActive(false);
                unlockCount++;
            }


        }

        if(unlockCount == cards.Length && !BackButton.backToRevision)
		{
            RabbitController.FinishStep(0);
		}

        // lastUnlock still holds the previous visit's count. So, for example, 4 of 5 before and 5
        // of 5 now shows the popup once, and later visits with 5 of 5 do not.
        if(returnFromCard && lastUnlock < cards.Length && unlockCount == cards.Length)
        {
            StartCoroutine("ShowPopup");
        }

        // The flag is cleared so the next visit counts as a return only if TapActivity sets it
        // again.
        returnFromCard = false;
        lastUnlock = unlockCount;
    }

    IEnumerator ShowPopup()
    {
        yield return new WaitForSeconds(0.5f);
        // The popup belongs to the FlashCardPlaceHolder two levels up, which is where the
        // placeholder parents the instantiated set.
        transform.parent.parent.GetComponent<FlashCardPlaceHolder>().popup.SetActive(true);
        transform.parent.parent.GetComponent<FlashCardPlaceHolder>().popup.GetComponent<Animator>().SetTrigger("show");
        SoundController.main.RandomCompliment();
    }

}
