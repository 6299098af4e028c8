/*
 * Wraps a parameterless Action so it can be passed wherever an ICallable is expected.
 */
using System;
using Boo.Lang;

public class CallableAction : ICallable
{
    private readonly Action action;

    public CallableAction(Action action)
    {
        this.action = action;
    }

    public object Call(object[] args)
    {
        action();
        return null;
    }
}
