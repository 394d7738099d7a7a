using System.IO.Pipes;

namespace rallaLio.Handlers;

public class UriSchemeHandler
{
    private readonly string pipeName;
    private NamedPipeServerStream pipeServer;

    public UriSchemeHandler()
    {
        pipeName = "";
    }
}
