/*
 * A static service locator keyed by exact type. Set stores one object per type and replaces any
 * earlier one; Get casts it back, or returns null with a warning unless ignoreWarning is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Dependencies {

    static Dictionary<Type, object> dependenciesMap = new Dictionary<Type, object>();
    
    public static void Set<T>(T toAdd) where T: class{
        dependenciesMap[typeof(T)] = toAdd;
    }

    public static T Get<T>(bool ignoreWarning=false) where T: class{
        if(dependenciesMap.ContainsKey(typeof(T))){
            return (T)dependenciesMap[typeof(T)];
        }

        if(!ignoreWarning){
            Debug.LogWarning("Missing Object: "+typeof(T));
        }

        return null;
    }

}
