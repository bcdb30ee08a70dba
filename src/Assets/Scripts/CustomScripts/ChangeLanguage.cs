/*
 * Language picker panel. Each language button calls Buttons, which enlarges the pressed button and
 * shrinks the previous one. Buttons then switches the localization language if that language
 * exists, and otherwise opens a not-supported dialog. OKButton saves the highlighted button's
 * name, and OnEnable finds that button again by name.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ChangeLanguage : MonoBehaviour {

    // Use this for initialization
    public Text languageName;
    public GameObject languageNotSupportDialog;
    GameObject lastSelectedObj;

    public void OKButton()
    {
        if (lastSelectedObj != null)
        {
            // Saved by object name, so button names must be unique in the scene for
            // GameObject.Find to restore the right one.
            PlayerPrefs.SetString("LastLanguageButton", lastSelectedObj.name);
        }
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        AdManager.instance.ShowInterstitial(false);
        Debug.Log(PlayerPrefs.GetString("LastLanguageButton"));
        // If no object matches, lastSelectedObj stays null and the first Buttons call takes its
        // null branch.
        lastSelectedObj = GameObject.Find(PlayerPrefs.GetString("LastLanguageButton"));
        if (lastSelectedObj != null)
        {
            LeanTween.scale(lastSelectedObj, new Vector2(1.3f, 1.3f), 0.15f);
        }
    }


    public void Buttons(string newLanguage)
    {


        // The highlight moves even when the language turns out to be unsupported.
        if (lastSelectedObj == null)
        {
            lastSelectedObj = EventSystem.current.currentSelectedGameObject;
            LeanTween.scale(lastSelectedObj, new Vector2(1.3f, 1.3f), 0.15f);
        }
        else
        {
            LeanTween.scale(lastSelectedObj, new Vector2(1f, 1f), 0.15f);
            lastSelectedObj = EventSystem.current.currentSelectedGameObject;
            LeanTween.scale(lastSelectedObj, new Vector2(1.3f, 1.3f), 0.15f);
        }
        Debug.Log("Language Name\t" + newLanguage);


        Debug.Log("Has Language=\t" + LocalizationManager.HasLanguage(newLanguage, true));
        if (LocalizationManager.HasLanguage(newLanguage, true))
        {

            LocalizationManager.CurrentLanguage = newLanguage;
            Debug.Log(LocalizationManager.CurrentLanguage);

        }
        else
        {

            languageNotSupportDialog.SetActive(true);
        }

    }
}
