/*
 * Holds a profile's Id, Name and Desc. Two profiles are equal when their Ids are equal, whatever
 * their Name or Desc, and the hash code comes from Id alone so that equal profiles hash alike.
 * ToString gives, for example, "Default (ID: 1)".
 */
using System;

namespace outlook2jira.RemoteClient {
	/// <remarks/>
	internal class JEMHProfile {
        
        /// <remarks/>
        public string Id {
            get;
            set;
        }
        
        /// <remarks/>
        public string Name {
            get;
            set;
        }

		/// <remarks/>
        public string Desc {
            get;
            set;
        }

        /// <remarks/>
        public override string ToString() {
			return Name + " (ID: " + Id + ")";
		}

		/// <remarks/>
        public override bool Equals(object obj) {
			JEMHProfile p = obj as JEMHProfile;
			if (p==null) {
				return false;
			}
			//only check on Id, not on Name
			return Id.Equals(p.Id);
		}

		/// <remarks/>
        public override int GetHashCode() {
			return Id.GetHashCode();
		}
	}
}
