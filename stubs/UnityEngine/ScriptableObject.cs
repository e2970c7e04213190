// Stand-in for Unity's ScriptableObject: a data object outside the scene; CreateInstance sends Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)HostLoad(typeof(T), null, null);
        // A loaded asset (Resources/AssetBundle): its serialized fields are filled before Awake and OnEnable.
        internal static ScriptableObject HostLoad(Type type, string name, Action<ScriptableObject> fill)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = name;
            fill?.Invoke(so);
            if (fill != null) (so as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            EngineHost.CallMessage(so, "Awake");
            EngineHost.CallMessage(so, "OnEnable");
            return so;
        }
    }

    // Called around the engine's serialization; a loaded asset gets OnAfterDeserialize once its fields are filled.
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
