// Stands in for UnityEngine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException).
// There is no Java VM: a class name is looked up in the table below, which points at the C# stand-in
// for the phone's native side in stubs/AndroidSdk, and calls are made on it by method name through
// reflection. Unknown classes and methods throw as a missing Java class or method would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
        {
            { "com.ixvanor.unitylibrary.MainActivity", typeof(AndroidSdk.MainActivity) },
            { "com.unity3d.player.UnityPlayer", typeof(AndroidSdk.UnityPlayer) },
        };

        internal readonly Type javaClass;
        internal readonly object target;

        internal AndroidJavaObject(Type javaClass, object target)
        {
            this.javaClass = javaClass;
            this.target = target;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = Lookup(className);
            try
            {
                target = Activator.CreateInstance(javaClass, Unwrap(args ?? new object[0]));
            }
            catch (MissingMethodException)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor for " + className);
            }
        }

        protected AndroidJavaObject(string className, bool isClass)
        {
            javaClass = Lookup(className);
        }

        static Type Lookup(string className)
        {
            Type type;
            if (className == null || !classes.TryGetValue(className.Replace('/', '.'), out type))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(target, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(target, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(null, methodName, args));
        }

        public T Get<T>(string fieldName)
        {
            return Convert<T>(Read(target, fieldName));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Convert<T>(Read(null, fieldName));
        }

        public void Set<T>(string fieldName, T val)
        {
            Write(target, fieldName, val);
        }

        public void SetStatic<T>(string fieldName, T val)
        {
            Write(null, fieldName, val);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Takes the first public method with this name and argument count whose arguments all
        /// convert, and ignores the requested return type. Unity instead looks the method up by a
        /// Java signature built from the argument types and the return type.
        /// </summary>
        object Invoke(object on, string methodName, object[] args)
        {
            args = Unwrap(args ?? new object[0]);
            BindingFlags flags = BindingFlags.Public | (on == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in javaClass.GetMethods(flags))
            {
                if (m.Name != methodName)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length)
                    continue;
                object[] converted = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < args.Length && ok; i++)
                    ok = TryConvert(args[i], ps[i].ParameterType, out converted[i]);
                if (!ok)
                    continue;
                try
                {
                    return m.Invoke(on, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw new AndroidJavaException("java.lang.RuntimeException: " + (e.InnerException ?? e).Message);
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (on == null ? "static " : "") + "method " + methodName + " with " + args.Length + " argument(s) in " + javaClass.Name);
        }

        object Read(object on, string fieldName)
        {
            BindingFlags flags = BindingFlags.Public | (on == null ? BindingFlags.Static : BindingFlags.Instance);
            FieldInfo f = javaClass.GetField(fieldName, flags);
            if (f != null)
                return f.GetValue(on);
            PropertyInfo p = javaClass.GetProperty(fieldName, flags);
            if (p != null)
                return p.GetValue(on);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
        }

        void Write(object on, string fieldName, object value)
        {
            BindingFlags flags = BindingFlags.Public | (on == null ? BindingFlags.Static : BindingFlags.Instance);
            FieldInfo f = javaClass.GetField(fieldName, flags);
            object converted;
            if (f != null && TryConvert(value, f.FieldType, out converted))
            {
                f.SetValue(on, converted);
                return;
            }
            PropertyInfo p = javaClass.GetProperty(fieldName, flags);
            if (p != null && p.CanWrite && TryConvert(value, p.PropertyType, out converted))
            {
                p.SetValue(on, converted);
                return;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
        }

        static object[] Unwrap(object[] args)
        {
            object[] plain = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject o = args[i] as AndroidJavaObject;
                plain[i] = o != null ? o.target : args[i];
            }
            return plain;
        }

        static bool TryConvert(object value, Type to, out object result)
        {
            result = null;
            if (value == null)
                return !to.IsValueType;
            if (to.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }
            try
            {
                result = System.Convert.ChangeType(value, to, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static T Convert<T>(object value)
        {
            if (value == null)
                return default(T);
            if (value is T)
                return (T)value;
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            if (typeof(T) == typeof(string))
                return (T)(object)System.Convert.ToString(value, CultureInfo.InvariantCulture);
            return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
