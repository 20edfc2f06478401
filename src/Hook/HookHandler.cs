/*
 * Declares two generic hook callbacks that take a sender and EventArgs-derived data; one returns
 * void, the other an int verdict.
 */
using System;

namespace ObnoRex.RevitCommon.Hook
{
    public delegate void HookHandlerReturnVoid<TEvent>(object sender, TEvent e) where TEvent : EventArgs;
    /// <summary>
    /// 返回值为0时通过钩子消息，返回值为非0则拦截钩子消息
    /// </summary>
    /// <typeparam name="TEvent"></typeparam>
    public delegate int HookHandler<TEvent>(object sender, TEvent e) where TEvent : EventArgs;
}
