/*
 * A mutable holder that pairs a uri string with a name. Both are stored as given, without
 * validation or null checks.
 */
using System;

namespace RenriVel.iCalendar {
    public class Member {
        private string uri;

        private string name;

        public Member(string uri, string name) {
            this.uri = uri;
            this.name = name;
        }

        public string Uri {
            get { return uri; }
            set { uri = value; }
        }
        
        public string Name {
            get { return name; }
            set { name = value; }
        }
    }
}
