/*
 * Keeps reusable items on a stack, so the last item returned is the next one handed out. GetObject
 * returns default when the stack is empty. GameObjects are deactivated when stored and reactivated
 * when taken. If the stack is empty and a prefab is given, a new one is instantiated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T>
{
    private Stack<T> stack;

    public ObjectPool()
    {
        stack = new Stack<T>();
    }

    public void PutObject(T obj)
    {
        stack.Push(obj);
    }

    public T GetObject()
    {
        if (stack.Count > 0)
        {
            return stack.Pop();
        }
        else
        {
            return default(T);
        }
    }

    public void PutGameObject(T obj)
    {
        // 'as' yields null for null items and for items that are not GameObjects, so both are
        // rejected here.
        GameObject genericGO = obj as GameObject;
        if(genericGO == null)
        {
            throw new System.NullReferenceException();
        }
        genericGO.SetActive(false);
        stack.Push(obj);
    }

    public GameObject GetGameObject(GameObject prefab = null, Transform parent = null)
    {
        GameObject gameObject = null;

        if(stack.Count > 0)
        {
            gameObject = stack.Pop() as GameObject;
        }
        else if(prefab != null)
        {
            gameObject = MonoBehaviour.Instantiate<GameObject>(prefab, parent);
        }

        if(gameObject != null)
        {
            gameObject.SetActive(true);
        }

        return gameObject;
    }
}
