/*
 * Raised by JiraRestClient for every failed call: a non-2xx answer carries Jira's error text,
 * a transport failure the reason the request could not be made.
 */
using System;

namespace outlook2jira.RemoteClient
{
    public class O2JJiraRestException : Exception
    {
        public O2JJiraRestException(string message) : base(message)
        {
        }
    }
}
