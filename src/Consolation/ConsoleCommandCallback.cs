/*
 * Handler signature for console commands: variadic string arguments in, one string result out.
 */
namespace Consolation
{
    public delegate string ConsoleCommandCallback(params string[] args);
}
