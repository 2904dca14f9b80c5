using UnityEngine;
using UnityEngine.SceneManagement;

public class destroyBGSound : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // This removes the music object kept alive by DontDestroyOnLoad. That object must be named
        // "BackgroundSound".
        Destroy(GameObject.Find("BackgroundSound"));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
