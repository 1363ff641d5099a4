// Stand-in for the quality system's (HLQS) device-level logger base; the project's subclass does the logging.
namespace HLQS
{
    public class DevicesLevelLogger
    {
    }
}
