/*
 * Get lazily adds one DWInvoker to the persistent anchor and re-adds it if the previous one was
 * destroyed.
 */
using UnityEngine;

public class DWInvoker : MonoBehaviour
{
    private static DWInvoker instance;

    public static DWInvoker Get()
    {
        if ( instance == null )
        {
            instance = PersistentAnchor.Get().gameObject.AddComponent<DWInvoker>();
        }        

        return instance;
    }

} // End of the class.
