// Stand-in for the server mapping service's answer (Version.MappingDataJson): the notice server's address.
namespace Version
{
    public class MappingDataJson
    {
        public string notice_url;
    }
}
