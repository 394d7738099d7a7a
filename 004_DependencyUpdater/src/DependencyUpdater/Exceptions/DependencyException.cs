/*
 * Exception that carries, besides its message, a download link exposed through
 * OfficialDownloadLink.
 */
using System;

namespace DependencyUpdater.Exceptions;

public class DependencyException : Exception
{
    #region [-> Constructors <-]

    /// <summary>
    /// This constructor leaves the link null, so readers of OfficialDownloadLink must allow for it.
    /// </summary>
    public DependencyException()
    {
    }

    public DependencyException(string message, string officialDownloadLink) : base(message)
    {
        this._officialDownloadLink = officialDownloadLink;
    }

    public DependencyException(string message, Exception innerException, string officialDownloadLink) : base(message, innerException)
    {
        this._officialDownloadLink = officialDownloadLink;
    }

    #endregion

    #region [-> Properties and fields <-]

    private readonly string _officialDownloadLink;

    public string OfficialDownloadLink => this._officialDownloadLink;

    #endregion
}
