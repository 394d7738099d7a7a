/*
 * Plain exception with the standard three constructors and no extra data, so callers can catch it
 * separately.
 */
using System;

namespace DependencyUpdater.Exceptions;

public class UserCommandException : Exception
{
    #region [-> Constructors <-]

    public UserCommandException()
    {
    }

    public UserCommandException(string message) : base(message)
    {
    }

    public UserCommandException(string message, Exception innerException) : base(message, innerException)
    {
    }

    #endregion
}
