using UnityEngine;

namespace fenladex
{
    /// <summary>
    /// Names the method that a button in the Unity editor's inspector calls; the button itself is
    /// the editor's part.
    /// </summary>
    public class InspectorButtonAttribute : PropertyAttribute
    {
        public readonly string MethodName;

        public InspectorButtonAttribute(string methodName)
        {
            MethodName = methodName;
        }
    }
}
