/*
 * Port and object URI shared by the service endpoint and the client's ServiceAddress.
 */
namespace SelsaRen.Restore.Communication
{
    internal class RestoreServiceParams
    {
        public const int TCP_PORT = 60111;
        public const string RESTORE_NAME = "RestoreServiceController";
    }
}
