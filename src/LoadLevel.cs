/*
 * Starts loading the scene named in the static S_str_level asynchronously when this component
 * starts, so callers must set that name first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    static public string S_str_level = string.Empty;

    public LoadLevel() {
    }

    private IEnumerator Start() {
        AsyncOperation operation = SceneManager.LoadSceneAsync(S_str_level);
        yield return operation;
    }


}
