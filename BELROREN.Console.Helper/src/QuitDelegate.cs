/*
 * Declares a void delegate type taking only a sender object.
 */
namespace BELROREN.Console.Helper
{
    public delegate void QuitDelegate(object sender);

}
