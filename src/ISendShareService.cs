/*
 * Contract for composing a mail or text message to recipients, with an optional body and an
 * optional callback that receives a bool when done.
 */
using System;

namespace ZenreNex
{
    public interface ISendShareService
    {
        void ComposeMail(string[] recipients, string subject, string messagebody = null, Action<bool> completed = null);

        void ComposeMessage(string[] recipients, string messagebody = null,
           Action<bool> completed = null);
    }
}
