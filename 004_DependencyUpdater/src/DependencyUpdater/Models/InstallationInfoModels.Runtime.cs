/*
 * Gives the x64 Windows App Runtime installer's download address and a temp file path for it, with
 * %temp% left unexpanded here.
 */
namespace DependencyUpdater.Models
{
    internal partial class InstallationInfoModels
    {
        private string RuntimePath()
        {
            return "%temp%\\windowsappruntimeinstall-x64.exe";
        }

        private string RuntimeUrl()
        {
            return "https://aka.ms/windowsappsdk/1.8/latest/windowsappruntimeinstall-x64.exe";
        }
    }
}
