/*
 * Pools objects by category name. Start maps each name to its list, and GetObject returns the
 * first inactive object in that list or, when all are active, instantiates a copy of the prefab in
 * objects whose name equals the category name. New copies are inactive, and the caller activates
 * them. ResetPool destroys every object in the given list and empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;
    [SerializeField] private List<GameObject> objects = new List<GameObject>();
    bool notEnoughObjectsInPool = true;

    public List<GameObject> acorns = new List<GameObject>();
    public List<GameObject> birds = new List<GameObject>();
    public List<GameObject> bombers = new List<GameObject>();
    public List<GameObject> bossBullets = new List<GameObject>();
    public List<GameObject> dynamites = new List<GameObject>();
    public List<GameObject> eggs = new List<GameObject>();
    public List<GameObject> rams = new List<GameObject>();
    public List<GameObject> squirrels = new List<GameObject>();

    public Dictionary<string, List<GameObject>> objectLists = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        instance = this;
    }
    
    void Start()
    {        
        // The keys are the names callers pass to GetObject, and Dictionary.Add throws on a
        // repeated key; "Bullet" maps to bossBullets and "Disposable Bird" maps to birds.
        objectLists.Add("Acorn", acorns);
        objectLists.Add("Bullet", bossBullets);
        objectLists.Add("Disposable Bird", birds);
        objectLists.Add("Bomber", bombers);
        objectLists.Add("Dynamite", dynamites);
        objectLists.Add("Egg", eggs);
        objectLists.Add("Ram", rams);
        objectLists.Add("Squirrel", squirrels);
    }

    private void OnValidate()
    {
        foreach (GameObject obj in objects)
        {
        }
    }

    public void ResetPool(List<GameObject> list)
    {
        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                Destroy(list[i]);
            }
        }
        list.Clear();
    }

    public void Test()
    {
        Debug.Log("TEST TEST TEST THIS IS A TEST DO YOU SEE ME?!?!?! HELPP!!!!");
    }

    public GameObject GetObjectByName(string name)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            // Matching is on the exact object name, so each category key needs a prefab in objects
            // with the same name.
            if (objects[i].name == name)
            {
                Debug.Log("Found the object by name");
                return objects[i];
            }
        }
        Debug.Log("Couldn't find gameobject by name");
        return null;
    }

    public GameObject GetObject(string objectName)
    {        
        // An unknown name makes the dictionary indexer throw KeyNotFoundException, and the keys
        // only exist after Start has run.
        if (objectLists[objectName].Count > 0)
        {
            for (int i = 0; i < objectLists[objectName].Count; i++)
            {
                if (!objectLists[objectName][i].activeInHierarchy)
                {
                    return objectLists[objectName][i];
                }
            }
        }
        if (notEnoughObjectsInPool)              
        {
            // If no prefab matches, GetObjectByName returns null and Instantiate throws.
            GameObject obj = Instantiate(GetObjectByName(objectName));
            obj.SetActive(false);
            objectLists[objectName].Add(obj);
            return obj;                     
        }
        return null;
    }
}
