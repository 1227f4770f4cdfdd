/*
 * Declares the signature of a callback that takes one string.
 */
namespace VK.Core
{
    public delegate void ResponseCallback(string s);
}
