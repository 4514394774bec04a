/*
 * Places a barricade by cloning this component's own GameObject under a given root.
 */
using UnityEngine;

public class SimpleBarricade : Obstacle 
{
    public override void Spawn(Vector3 position, Quaternion rotation, Transform objctRoot) 
    {
        // Position and rotation are first taken as world values.
        GameObject go=Instantiate(gameObject, position, rotation) as GameObject;
        // SetParent keeps the world pose, so the rotation stays the world rotation passed in.
        go.transform.SetParent(objctRoot);
        // The same vector is applied again as a local position, so the final spot is relative to
        // objctRoot.
        go.transform.localPosition = position;
        // The clone carries this object's scale; setting it to 1 leaves the root's scale alone
        // deciding its size.
        go.transform.localScale = new Vector3(1, 1, 1);
    }
}
