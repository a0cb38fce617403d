using UnityEngine;

/// <summary>
/// TextMesh variant; text is set once in Start, so later key changes are not shown.
/// </summary>
public class LanguageTextMeshManager : MonoBehaviour
{
    public string LanguageID;
    private TextMesh txtText;

    private void Awake()
    {
        txtText = GetComponent<TextMesh>();
    }

    // Use this for initialization
    private void Start()
    {
        txtText.text = LanguageManager.GetText(LanguageID) ?? "";
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
