using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace rallaLio.Handlers;

public class UriSchemeHandler
{
    private readonly string pipeName;
    private NamedPipeServerStream pipeServer;
    private readonly CancellationTokenSource closing = new();

    /// <summary>
    /// A message that a second start of the app sent
    /// </summary>
    public event Action<string> OnMessage;

    /// <summary>
    /// The name of the pipe: the setting RALLALIO_PIPE, else the app's own
    /// </summary>
    public static string PipeName => Environment.GetEnvironmentVariable("RALLALIO_PIPE") ?? "rallaLio.UriScheme";

    public UriSchemeHandler()
    {
        pipeName = PipeName;
        // The task is not awaited, so the constructor returns while listening goes on.
        _ = ListenAsync();
    }

    /// <summary>
    /// MaxAllowedServerInstances lets this fresh server exist alongside the one still being read.
    /// </summary>
    private NamedPipeServerStream NewServer()
        => new NamedPipeServerStream(pipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

    private async Task ListenAsync()
    {
        pipeServer = NewServer();
        while (!closing.IsCancellationRequested)
        {
            try
            {
                await pipeServer.WaitForConnectionAsync(closing.Token);
            }
            catch (Exception) when (closing.IsCancellationRequested)
            {
                return;
            }

            // the next start may call while this one is read
            using NamedPipeServerStream connected = pipeServer;
            pipeServer = NewServer();
            using var reader = new StreamReader(connected);
            // ReadToEndAsync completes only when the client closes its end, so each connection
            // carries one message.
            OnMessage?.Invoke(await reader.ReadToEndAsync());
        }
    }

    /// <summary>
    /// Hands a message to the running app; false when none is running
    /// </summary>
    public static async Task<bool> SendAsync(string message, int timeoutMilliseconds = 1000)
    {
        using var client = new NamedPipeClientStream(".", PipeName, PipeDirection.Out, PipeOptions.Asynchronous);
        try
        {
            // A TimeoutException here means no server answered in time.
            await client.ConnectAsync(timeoutMilliseconds);
        }
        catch (TimeoutException)
        {
            return false;
        }

        // Disposing the writer flushes and closes the pipe, which ends the reader's
        // ReadToEndAsync.
        using var writer = new StreamWriter(client);
        await writer.WriteAsync(message);
        return true;
    }

    public void Close()
    {
        // Cancel first, so the catch filter sees the request and the loop returns.
        closing.Cancel();
        pipeServer?.Dispose();
    }
}
