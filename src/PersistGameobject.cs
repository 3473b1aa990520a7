/*
 * Keeps its object across scene loads and destroys it if another instance already exists.
 */
using UnityEngine;
public class PersistGameobject : MonoBehaviour
{
    public void Start()
    {
        PersistGameobject[] ReferenceArray = (PersistGameobject[])FindObjectsOfType(typeof(PersistGameobject));
        // The search also counts this instance.
        if (ReferenceArray.Length > 1) Destroy(gameObject);
        
        DontDestroyOnLoad(this);
    }
    
    // Update is called once per frame
    public void Update()
    {
    }
}
