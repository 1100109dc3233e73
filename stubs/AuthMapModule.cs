// Stand-in for the sign-in library: the sign-in service is not rebuilt, so its module registers
// nothing.
namespace Sonic.Authentication
{
    public class AuthMapModule : Autofac.Module
    {
    }
}
