/*
 * Shows the object for the saved language and hides the other; Start applies it once, and
 * UpdateObj can be called again after a language change.
 */
using UnityEngine;

public class LocalizedObj : MonoBehaviour
{
    public GameObject go_en;
    public GameObject go_ptBr;

	// Use this for initialization
	public void Start ()
    {
        UpdateObj();
	}

    public void UpdateObj ()
    {
        switch (Save.GetCurrentLanguage())
        {
            case Save.LANGUAGE.EN:
                go_en.gameObject.SetActive(true);
                go_ptBr.gameObject.SetActive(false);
                break;
            case Save.LANGUAGE.PT_BR:
                go_en.gameObject.SetActive(false);
                go_ptBr.gameObject.SetActive(true);
                break;
            // NONE and any other value show the English object.
            default:
                go_en.gameObject.SetActive(true);
                go_ptBr.gameObject.SetActive(false);
                break;
        }
    }
}
