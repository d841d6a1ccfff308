using UnityEngine;

public class BrokenBlockPool : SingleTon<BrokenBlockPool>
{
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The last child is always kept as a template and cloned. Any other child is handed out but
    /// stays in the pool until the caller reparents it.
    /// </summary>
    internal GameObject GetBrokenBlock() {

        GameObject go = null;
        if (transform.childCount == 1) {
            go = Instantiate(transform.GetChild(0).gameObject);
        }
        else {
            go = transform.GetChild(transform.childCount - 1).gameObject;
        }
        return go;
    }
}
