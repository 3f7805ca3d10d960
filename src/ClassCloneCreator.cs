/*
 * Copies an object by reflection. Clone<T> builds a new T with its parameterless constructor and
 * walks T's public fields, skipping constants and nulls. Values whose types implement
 * ICloneableClass are copied through their own Clone, and any other value is assigned as the same
 * reference or boxed value. Arrays are copied shallowly with Array.Clone, and other collections
 * are rebuilt element by element as a List<T> or LinkedList<T> where the field can hold one.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

public static class ClassCloneCreator
{
    /// <summary>
    /// Returns false for objects that are not collections, and also for null, because the cast of
    /// null succeeds but the GetType call then throws.
    /// </summary>
    static bool IsICollection(object obj)
    {
        try
        {
            ICollection collection = (ICollection)obj;
            collection.GetType();
        }
        catch
        {
            return false;
        }
        return true;
    }
 
    static bool IsICloneable(object obj)
    {
        try
        {
            ICloneableClass cloneableClass = (ICloneableClass)obj;
            cloneableClass.GetType();
        }
        catch (Exception) 
        {
            return false;
        }
        return true;
    }
 
    static bool IsIList(object obj)
    {
        try
        {
            IList list = (IList)obj;
            list.GetType();
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }
 
    /// <summary>
    /// Builds an empty List&lt;T&gt; for an element type known only at runtime.
    /// </summary>
    static IList GetList(Type type)//create the new generic list()
    {
        Type genericListType = typeof(List<>).MakeGenericType(type);
        return (IList)Activator.CreateInstance(genericListType);
    }
 
   /// <summary>
   /// Builds an empty LinkedList&lt;T&gt; for the element type, returned as ICollection.
   /// </summary>
   static ICollection GetLinkedList(Type type)
   {
        Type genericLinkedListType = typeof(LinkedList<>).MakeGenericType(type);
       return (ICollection)Activator.CreateInstance(genericLinkedListType);
   }
     

    /// <summary>
    /// ICloneableClass values get their own copy; everything else, including null, comes back
    /// unchanged.
    /// </summary>
    static object Clone(object value)
    {
        if (IsICloneable(value)) //eg. int is simple field,we donn't clone it.
        {
            return ((ICloneableClass)value).Clone();
        }
        return value;
    }
 
    public static T Clone<T>(T t) where T : new()
    {
        object newClass = new T();
        foreach(FieldInfo fieldInfo in typeof(T).GetFields())
        {
            if (fieldInfo.IsLiteral || fieldInfo.GetValue(t) == null)
                continue;
            if (IsICollection(fieldInfo.GetValue(t)) == false &&
                                             fieldInfo.GetValue(t).GetType().IsArray==false)
            {
                fieldInfo.SetValue(newClass, Clone(fieldInfo.GetValue(t)));
            }
            else if(fieldInfo.GetValue(t).GetType().IsArray)
            {
                // Array.Clone copies only the slots, so the new array shares its elements with the
                // original.
                Array value = (Array)fieldInfo.GetValue(t);
                fieldInfo.SetValue(newClass, value.Clone());
            }
            else if (IsICollection(fieldInfo.GetValue(t)))
            {
                ICollection collection = (ICollection)fieldInfo.GetValue(t);
                // The element type is the first generic argument of the collection's runtime type.
                Type type = fieldInfo.GetValue(t).GetType().GetGenericArguments()[0];

                ICollection newCollection;
                // Any IList, whatever its concrete type, comes back as a List<T> of cloned
                // elements.
                if (!fieldInfo.FieldType.IsInstanceOfType(GetLinkedList(type)) && !IsIList(collection))
                {
                    // A queue, stack or dictionary field, which a LinkedList cannot fill, keeps the same
                    // collection, as any other value does.
                    newCollection = collection;
                }
                else if (IsIList(collection))
                {
                    newCollection = GetList(type);
                    foreach(object o in collection) 
                    {
                        ((IList)newCollection).Add(Clone(o));
                    }
                }
                else
                {
                    newCollection = GetLinkedList(type);
                    foreach (object o in collection)
                    {
                        // LinkedList<T> has two AddLast overloads. The one returning void takes a
                        // node, so this filter picks AddLast(T), which returns the new node.
                        foreach(MethodInfo method in newCollection.GetType().GetMethods())
                        {
                            if(method.Name.Equals("AddLast") && method.ReturnType.Name.Equals("Void") == false)
                            {
                                method.Invoke(newCollection,new object[]{Clone(o)});
                            }
                        }        
                    }
                }
                fieldInfo.SetValue(newClass, newCollection);
            }
        }
        return (T)newClass;
    }
}
