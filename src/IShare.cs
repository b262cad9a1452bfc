/*
 * Contract for sharing either a plain message or a mail with a subject and body.
 */
namespace ZenreNex
{
    public interface IShare
    {
        void ShareMsg(string msg);
        void ShareMail(string sub, string body);
    }
}
