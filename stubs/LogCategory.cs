// Stand-in for the host's logging library: only the category type that the core is handed.
namespace Curse.Logging
{
    public class LogCategory
    {
    }
}
