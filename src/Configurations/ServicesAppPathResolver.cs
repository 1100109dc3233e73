namespace Amazon.Fuel.Configurations.Configuration
{
    public class ServicesAppPathResolver
    {
    }
}
