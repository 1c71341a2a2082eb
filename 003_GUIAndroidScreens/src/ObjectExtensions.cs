/*
 * Carries .NET objects through Java-typed APIs by wrapping them in JavaHolder and unwrapping them
 * again.
 */
using System;
using Java.Lang;

namespace GUIAndroid.Screens {

    public class JavaHolder : Java.Lang.Object {
        public readonly object Instance;

        public JavaHolder(object instance) {
            Instance = instance;
        }
    }

    public static class ObjectExtensions {
        /// <summary>
        /// Unwraps the holder and disposes it even if the cast fails, so each holder yields its
        /// object once; null gives default(TObject).
        /// </summary>
        public static TObject ToNetObject< TObject > (this Java.Lang.Object value) {
            if (value is null)
                return default(TObject);
            if (!(value is JavaHolder))
                throw new InvalidOperationException("JavaHolder required for axtracting object from it");
            try {
                return (TObject) ((JavaHolder) value).Instance;
            } finally {
                value.Dispose();
            }
        }

        public static Java.Lang.Object ToJavaObject< TObject > (this TObject value) {
            // Null references map to null, but value types are always wrapped, so 0 becomes a
            // holder.
            if (object.Equals(value, default(TObject)) && !typeof(TObject).IsValueType)
                return null;
            return new JavaHolder(value);
        }
    }
}
