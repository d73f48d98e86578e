/*
 * Gives pooled objects an empty reuse hook and an empty virtual Destroy.
 */
using UnityEngine;

public class PoolObject: MonoBehaviour
{
    public void OnObjectReuse()
    {

    }

    virtual protected void Destroy()
    {

    }

}
