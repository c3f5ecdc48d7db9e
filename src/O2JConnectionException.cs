/*
 * Exception for connection failures that can carry a server response string alongside the message,
 * read back through ErrorResponse. Only the (message, response) constructor sets it, so the other
 * constructors leave it null.
 */
using System;
using System.Runtime.Serialization;

namespace outlook2jira {
  [Serializable]
  class O2JConnectionException : Exception {
    readonly string response;

    public O2JConnectionException() { }

    public O2JConnectionException(string message) : base(message) { }
    public O2JConnectionException(string message, string response) : base(message) {
      this.response = response;
    }
    public O2JConnectionException(string message, Exception inner) : base(message, inner) { }
    protected O2JConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    public string ErrorResponse { get { return response; } }
  }
}
