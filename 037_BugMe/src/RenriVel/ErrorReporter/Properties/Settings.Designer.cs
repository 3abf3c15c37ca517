namespace RenriVel.ErrorReporter.Properties {
    
    
    internal sealed class Settings {
        
        private static Settings defaultInstance = new Settings();
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        public string zaltaVik_ReportBugService_Report {
            get {
                return "https://www.vendor.example/report.asmx";
            }
        }
    }
}
