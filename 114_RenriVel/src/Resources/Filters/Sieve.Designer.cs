namespace RenriVel.Resources.Filters {
    using System.Reflection;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Sieve {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Sieve() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Filters.Sieve", typeof(Sieve).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string DestinationFolderForFileinto {
            get {
                return ResourceManager.GetString("DestinationFolderForFileinto", resourceCulture);
            }
        }
        
        public static string DestinationFolderForFileinto1 {
            get {
                return ResourceManager.GetString("DestinationFolderForFileinto1", resourceCulture);
            }
        }
        
        public static string ExpectedBlockEndToken {
            get {
                return ResourceManager.GetString("ExpectedBlockEndToken", resourceCulture);
            }
        }
        
        public static string ExpectedBlockStartToken {
            get {
                return ResourceManager.GetString("ExpectedBlockStartToken", resourceCulture);
            }
        }
        
        public static string ExpectedConditionArgument {
            get {
                return ResourceManager.GetString("ExpectedConditionArgument", resourceCulture);
            }
        }
        
        public static string ExpectedIdentifierToken {
            get {
                return ResourceManager.GetString("ExpectedIdentifierToken", resourceCulture);
            }
        }
        
        public static string ExpectedSemicolonToken {
            get {
                return ResourceManager.GetString("ExpectedSemicolonToken", resourceCulture);
            }
        }
        
        public static string ExpectedStringListToken {
            get {
                return ResourceManager.GetString("ExpectedStringListToken", resourceCulture);
            }
        }
        
        public static string ExpectedStringTokenBut {
            get {
                return ResourceManager.GetString("ExpectedStringTokenBut", resourceCulture);
            }
        }
        
        public static string ExpectedTagTokenButGot {
            get {
                return ResourceManager.GetString("ExpectedTagTokenButGot", resourceCulture);
            }
        }
        
        public static string ExpectedTagTokenButGot2 {
            get {
                return ResourceManager.GetString("ExpectedTagTokenButGot2", resourceCulture);
            }
        }
        
        public static string ExpectedTestListStarting {
            get {
                return ResourceManager.GetString("ExpectedTestListStarting", resourceCulture);
            }
        }
        
        public static string ExpectedTestListStarting2 {
            get {
                return ResourceManager.GetString("ExpectedTestListStarting2", resourceCulture);
            }
        }
        
        public static string ExpectedTestToken {
            get {
                return ResourceManager.GetString("ExpectedTestToken", resourceCulture);
            }
        }
        
        public static string InvalidCharacterOrUnexpected {
            get {
                return ResourceManager.GetString("InvalidCharacterOrUnexpected", resourceCulture);
            }
        }
        
        public static string InvalidMatchType0 {
            get {
                return ResourceManager.GetString("InvalidMatchType0", resourceCulture);
            }
        }
        
        public static string InvalidOrUnsupportedComparator {
            get {
                return ResourceManager.GetString("InvalidOrUnsupportedComparator", resourceCulture);
            }
        }
        
        public static string InvalidTagName {
            get {
                return ResourceManager.GetString("InvalidTagName", resourceCulture);
            }
        }
        
        public static string InvalidUseOfComparator {
            get {
                return ResourceManager.GetString("InvalidUseOfComparator", resourceCulture);
            }
        }
        
        public static string InvalidUseOfComparator2 {
            get {
                return ResourceManager.GetString("InvalidUseOfComparator2", resourceCulture);
            }
        }
        
        public static string MissingRequireForCopy {
            get {
                return ResourceManager.GetString("MissingRequireForCopy", resourceCulture);
            }
        }
        
        public static string MissingRequireForCopy2 {
            get {
                return ResourceManager.GetString("MissingRequireForCopy2", resourceCulture);
            }
        }
        
        public static string MissingRequireForIceWarpExtensions {
            get {
                return ResourceManager.GetString("MissingRequireForIceWarpExtensions", resourceCulture);
            }
        }
        
        public static string MissingRequireForImap4flags {
            get {
                return ResourceManager.GetString("MissingRequireForImap4flags", resourceCulture);
            }
        }
        
        public static string MissingRequireForImap4flags2 {
            get {
                return ResourceManager.GetString("MissingRequireForImap4flags2", resourceCulture);
            }
        }
        
        public static string MissingRequireForImap4flags3 {
            get {
                return ResourceManager.GetString("MissingRequireForImap4flags3", resourceCulture);
            }
        }
        
        public static string MissingRequireForImap4flags4 {
            get {
                return ResourceManager.GetString("MissingRequireForImap4flags4", resourceCulture);
            }
        }
        
        public static string MissingRequireForImap4flags5 {
            get {
                return ResourceManager.GetString("MissingRequireForImap4flags5", resourceCulture);
            }
        }
        
        public static string MissingRequireForMime {
            get {
                return ResourceManager.GetString("MissingRequireForMime", resourceCulture);
            }
        }
        
        public static string MissingRequireForMime2 {
            get {
                return ResourceManager.GetString("MissingRequireForMime2", resourceCulture);
            }
        }
        
        public static string MissingRequireForMime3 {
            get {
                return ResourceManager.GetString("MissingRequireForMime3", resourceCulture);
            }
        }
        
        public static string MissingRequireForOptional {
            get {
                return ResourceManager.GetString("MissingRequireForOptional", resourceCulture);
            }
        }
        
        public static string MissingRequireForOptional2 {
            get {
                return ResourceManager.GetString("MissingRequireForOptional2", resourceCulture);
            }
        }
        
        public static string MissingRequireForOptional3 {
            get {
                return ResourceManager.GetString("MissingRequireForOptional3", resourceCulture);
            }
        }
        
        public static string MissingRequireForOptional4 {
            get {
                return ResourceManager.GetString("MissingRequireForOptional4", resourceCulture);
            }
        }
        
        public static string MissingRequireForOptional5 {
            get {
                return ResourceManager.GetString("MissingRequireForOptional5", resourceCulture);
            }
        }
        
        public static string MissingRequireForOptional6 {
            get {
                return ResourceManager.GetString("MissingRequireForOptional6", resourceCulture);
            }
        }
        
        public static string MissingRequireForOptional7 {
            get {
                return ResourceManager.GetString("MissingRequireForOptional7", resourceCulture);
            }
        }
        
        public static string MissingRequireForXMatchlist {
            get {
                return ResourceManager.GetString("MissingRequireForXMatchlist", resourceCulture);
            }
        }
        
        public static string MissingRequireForXMatchlist2 {
            get {
                return ResourceManager.GetString("MissingRequireForXMatchlist2", resourceCulture);
            }
        }
        
        public static string SavingMailFailed {
            get {
                return ResourceManager.GetString("SavingMailFailed", resourceCulture);
            }
        }
        
        public static string UnableToRedirectMailThat {
            get {
                return ResourceManager.GetString("UnableToRedirectMailThat", resourceCulture);
            }
        }
        
        public static string UnexpectedCharactedIn {
            get {
                return ResourceManager.GetString("UnexpectedCharactedIn", resourceCulture);
            }
        }
        
        public static string UnexpectedCharactedIn2 {
            get {
                return ResourceManager.GetString("UnexpectedCharactedIn2", resourceCulture);
            }
        }
        
        public static string UnexpectedEndOfScript {
            get {
                return ResourceManager.GetString("UnexpectedEndOfScript", resourceCulture);
            }
        }
        
        public static string UnexpectedEndOfScript2 {
            get {
                return ResourceManager.GetString("UnexpectedEndOfScript2", resourceCulture);
            }
        }
        
        public static string UnexpectedToken {
            get {
                return ResourceManager.GetString("UnexpectedToken", resourceCulture);
            }
        }
        
        public static string UnexpectedTokenInString {
            get {
                return ResourceManager.GetString("UnexpectedTokenInString", resourceCulture);
            }
        }
        
        public static string UnexpectedTokenInString2 {
            get {
                return ResourceManager.GetString("UnexpectedTokenInString2", resourceCulture);
            }
        }
        
        public static string UnexpectedTokenInString3 {
            get {
                return ResourceManager.GetString("UnexpectedTokenInString3", resourceCulture);
            }
        }
        
        public static string UnexpectedTokenInString4 {
            get {
                return ResourceManager.GetString("UnexpectedTokenInString4", resourceCulture);
            }
        }
        
        public static string UnexpectedTokenInTest {
            get {
                return ResourceManager.GetString("UnexpectedTokenInTest", resourceCulture);
            }
        }
        
        public static string UnknownCommandOrToken {
            get {
                return ResourceManager.GetString("UnknownCommandOrToken", resourceCulture);
            }
        }
        
        public static string UnknownHeaderFieldInAddress {
            get {
                return ResourceManager.GetString("UnknownHeaderFieldInAddress", resourceCulture);
            }
        }
        
        public static string UnknownTaggedParameter {
            get {
                return ResourceManager.GetString("UnknownTaggedParameter", resourceCulture);
            }
        }
        
        public static string UnknownTaggedParameter2 {
            get {
                return ResourceManager.GetString("UnknownTaggedParameter2", resourceCulture);
            }
        }
        
        public static string UnknownTaggedParameter3 {
            get {
                return ResourceManager.GetString("UnknownTaggedParameter3", resourceCulture);
            }
        }
        
        public static string UnknownTaggedParameter4 {
            get {
                return ResourceManager.GetString("UnknownTaggedParameter4", resourceCulture);
            }
        }
        
        public static string UnrecognizedTaggedArgument {
            get {
                return ResourceManager.GetString("UnrecognizedTaggedArgument", resourceCulture);
            }
        }
        
        public static string UnrecognizedTaggedArgument2 {
            get {
                return ResourceManager.GetString("UnrecognizedTaggedArgument2", resourceCulture);
            }
        }
        
        public static string UnrecognizedTaggedArgument3 {
            get {
                return ResourceManager.GetString("UnrecognizedTaggedArgument3", resourceCulture);
            }
        }
        
        public static string UnsupportedServerRuleConversion {
            get {
                return ResourceManager.GetString("UnsupportedServerRuleConversion", resourceCulture);
            }
        }
        
        public static string UnterminatedMultiline {
            get {
                return ResourceManager.GetString("UnterminatedMultiline", resourceCulture);
            }
        }
        
        public static string UsingTheAsciiCasemapComparator {
            get {
                return ResourceManager.GetString("UsingTheAsciiCasemapComparator", resourceCulture);
            }
        }
        
        public static string UsingTheAsciiCasemapComparator2 {
            get {
                return ResourceManager.GetString("UsingTheAsciiCasemapComparator2", resourceCulture);
            }
        }
    }
}
