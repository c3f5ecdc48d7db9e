/*
 * Holds two lists of error strings, both created empty by the constructor. ToString joins every
 * entry of ErrorMessages and then Errors, each followed by a newline, and gives an empty string
 * when both are empty.
 */
using System.Collections.Generic;

namespace outlook2jira.RemoteClient {
  class CreateIssueError {
    private List<string> ErrorMessages { get; set; }
    private List<string> Errors { get; set; }

    public CreateIssueError() {
      ErrorMessages = new List<string>();
      Errors = new List<string>();
    }

    public override string ToString() {
      string result = "";
      foreach (string error in ErrorMessages) {
        result = result + error + System.Environment.NewLine;
      }
      foreach (string error in Errors) {
        result = result + error + System.Environment.NewLine;
      }
      return result;
    }
  }
}
