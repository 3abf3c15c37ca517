using System;

namespace RenriVel.ErrorReporter
{
  public interface IErrorReporter
  {
    /// <summary>
    /// Reports and exception and if the reporting was successful / user has clicked the send
    /// button the function should return true.
    /// </summary>
    bool ReportException(Exception e, ReporterMode mode);
  }
}
