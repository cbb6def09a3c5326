/*
 * Exception types for failed service calls, one per kind of error, such as not found, bad request,
 * unauthorized or unreachable. They add no members, so callers tell failures apart only by which
 * type they catch.
 */
using System;

namespace ObneRia.Core.Services
{
    public class NotFoundServiceException : Exception
    {
    }

    public class BadRequestServiceException : Exception
    {
    }

    public class UnAuthorizedServiceException : Exception
    {
    }

    public class ForbiddenServiceException : Exception
    {
    }

    public class MethodNotAllowedServiceException : Exception
    {
    }

    public class NotImplementedServiceException : Exception
    {
    }

    public class AlreadyCreatedServiceException : Exception
    {
    }

    public class RuntimeErrorServiceException : Exception
    {
    }

    public class ReachabilityErrorServiceException : Exception
    {
    }

    public class AuthorizationTokenErrorServiceException : Exception
    {
    }
}
