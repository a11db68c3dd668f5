/*
 * Keeps the first instance in a static field and destroys later copies; printThis only logs its
 * argument with a prefix.
 */
using UnityEngine;

public class testing_gameCnotroller : MonoBehaviour
{
    public static testing_gameCnotroller instance = null;
    int level = 3;
    private void Awake()
    {
        if(instance==null)
        {
            instance = this;
            print("instance");
        }
        else if(instance!=this)
        {
            print("deleted");
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }


    public void printThis(string name)
    {
        Debug.Log("printThis" + name);
    }
}
