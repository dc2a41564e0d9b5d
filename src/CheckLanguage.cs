using UnityEngine;

public class CheckLanguage : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // The system language is read only when no language is saved yet, so a choice already
        // stored is never overwritten.
        if (Save.GetCurrentLanguage() == Save.LANGUAGE.NONE)
        {
            if (Application.systemLanguage == SystemLanguage.Portuguese)
            {
                Save.SetCurrentLanguage(Save.LANGUAGE.PT_BR);
            } else
            {
                Save.SetCurrentLanguage(Save.LANGUAGE.EN);   //the default language is English
            }
        }
	}	
}
