using UnityEngine;

/// <summary>
/// No-connection popup; closing destroys the whole popup object.
/// </summary>
public class NoWifi : Singleton<NoWifi>
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
