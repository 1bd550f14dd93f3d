/*
 * Spawns one object at Location's position: from the pool with the pool prefab's rotation when a
 * pool is set, otherwise as a clone of Prefab with its rotation.
 */
using Literal;
using Chronos;
using UnityEngine;

public class InstantiateTransform : MonoBehaviour
{
    public string Name = "";
    public ObjectPoolClient ObjectPool;
    public Transform Prefab;
    public Transform Location;
    public void DoInstantiate(){
        if(ObjectPool != null){
            ObjectPool.Instantiate(Location.position, ObjectPool.Prefab.transform.rotation, null);
        }
        else{
            Instantiate(Prefab, Location.position, Prefab.rotation);
        }

    }
}
