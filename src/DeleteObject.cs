/*
 * Lets UI events destroy the attached object at once or after one second.
 */
using UnityEngine;
public class DeleteObject : MonoBehaviour
{

    public void distroyObject()
    {
        Destroy(gameObject);
    }

    public void DestroyInOneSecond()
    {
        Destroy(gameObject, 1f);
    }
	
}
