using System;
using System.Runtime.Serialization;

namespace outlook2jira
{
    /// <summary>
    /// Class to represent O2JIra RestException
    /// </summary>
    [Serializable]
    class O2JJiraRestException : Exception
    {
        /// <summary>
        /// Raw server response error string
        /// </summary>
        public string ErrorResponse { get { return response; } }
        
        /// <summary>
        /// No parameter constructor
        /// </summary>
        public O2JJiraRestException() { }
        
        /// <summary>
        /// constructor getting error message as parameter
        /// </summary>
        /// <param name="message">Error message</param>
        public O2JJiraRestException(string message) : base(message) { }
       
        /// <summary>
        /// Extended constructor, getting raw server response as a spearate parameter
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="response">Raw server response</param>
        public O2JJiraRestException(string message, string response ) : base(message) { this.response = response; }
        
        /// <summary>
        /// Extended constructor with inner exception reference
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Inner exception</param>
        public O2JJiraRestException(string message, Exception inner) : base(message, inner) { }
        
        /// <summary>
        /// Constructor with serialization info
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Serialization context</param>
        protected O2JJiraRestException(SerializationInfo info, StreamingContext context) : base(info, context) { response = info.GetString("response"); }

        /// <summary>
        /// Writes the exception, raw server response included, to the serialization info
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) { base.GetObjectData(info, context); info.AddValue("response", response); }

        /// <summary>
        /// raw server response
        /// </summary>
        private readonly string response;
    }
}
