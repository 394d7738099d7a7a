namespace rallaLio.Utils
{
    public static class IdentifyUtil
    {
    }
}
