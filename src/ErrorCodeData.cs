/*
 * Looks up the error text for an error code. FindErrorText scans the records LoadSourceData
 * returns for the first one with that id. If none matches, it returns a message naming the code.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ErrorCodeData
{
    public long id;

    public string errorText;

    public int process;

    public SystemIdData toSystem;

    public static string FindErrorText(long errorCode)
    {
        IEnumerable<ErrorCodeData> source = TeldatiaModuleManager.dataModule.LoadSourceData<ErrorCodeData>();
        ErrorCodeData errorCodeData = source.FirstOrDefault((ErrorCodeData x) => x.id == errorCode);
        return (errorCodeData != null) ? errorCodeData.errorText : ("The ErrorCode('" + errorCode + "' not found.");
    }
}
