/*
 * States an action moves through, from waiting and executing to finishing or failing.
 */
using System;

namespace BELROREN.Process.Library.Action
{
    public enum ActionState
    {
        Waiting,
        Executing,
        Finished,
        Failed
    }
}
