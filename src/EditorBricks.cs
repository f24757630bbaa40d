/*
 * Keeps a static reference to the first instance that starts, along with its brick sprites; later
 * instances leave that reference unchanged.
 */
using UnityEngine;

public class EditorBricks : MonoBehaviour
{
    public static EditorBricks Instance { get; set; }
    public Sprite[] bricks;

    // Use this for initialization
    void Start()
    {
        if (Instance != null)
            return;

        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
