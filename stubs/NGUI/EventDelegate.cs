// Stands in for NGUI in the headless build: EventDelegate, a callback or a method named on a MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>One argument handed to the named method.</summary>
    [Serializable]
    public class Parameter
    {
        public object value;

        public Parameter() { }
        public Parameter(object value) { this.value = value; }
    }

    /// <summary>Arguments for the named method; when null, each argument is its type's default.</summary>
    public Parameter[] mParameters;

    private readonly Callback mCallback;
    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;

    public EventDelegate() { }

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Calls the callback, or the named method on the target (skipped once the target is destroyed).</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;

        int count = mParameters != null ? mParameters.Length : -1;
        MethodInfo method = FindMethod(mTarget.GetType(), mMethodName, count);
        if (method == null)
        {
            Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
            return false;
        }
        ParameterInfo[] infos = method.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < args.Length; i++)
        {
            if (mParameters != null && i < mParameters.Length) args[i] = mParameters[i] != null ? mParameters[i].value : null;
            else if (infos[i].ParameterType.IsValueType) args[i] = Activator.CreateInstance(infos[i].ParameterType);
        }
        try
        {
            method.Invoke(mTarget, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
        }
        return true;
    }

    /// <summary>Executes every delegate of the list in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null) del.Execute();
        }
    }

    /// <summary>An instance method of the type or its bases, preferring one that takes <paramref name="count"/> arguments.</summary>
    private static MethodInfo FindMethod(Type type, string name, int count)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        MethodInfo any = null;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name) continue;
                if (count < 0 || m.GetParameters().Length == count) return m;
                if (any == null) any = m;
            }
        }
        return any;
    }
}
