/*
 * Adds an object id to the base wrapper and fetches that object's properties by type, id and
 * property name.
 */
namespace NSkype
{
    public class SkypeObjectWithId : SkypeObject
    {
        protected SkypeObjectWithId(NSkype.Connector.Connector connector, string id)
            : base(connector)
        {
            this.id = id;
        }
        public string Id
        {
            get { return id; }
        }
        protected string GetProperty(string type, string propertyName)
        {
            try
            {
                // Example: type "CHATMESSAGE", id "12", property "BODY" sends "GET CHATMESSAGE 12
                // BODY"; a reply "CHATMESSAGE 12 BODY hi" returns "hi", with the value's own
                // spaces kept.
                string command = "GET " + type + " " + Id + " " + propertyName;
                string responseHeader = type + " " + Id + " " + propertyName + " ";
                string response = Connector.Execute(command, responseHeader);

                CheckError(response);
                return response.Substring(responseHeader.Length);
            }
            catch (NSkype.Connector.ConnectorException e)
            {
                throw ConvertToSkypeException(e);
            }
        }

        private string id;
    }
}
