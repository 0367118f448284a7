/*
 * Maps parameter names to strings. Find reads the rows the data module loads for
 * ParameterStringData and returns the value of the first row whose enumName equals the key.
 */
using System.Linq;

public class ParameterStringData
{
    public int key;

    public string enumName;

    public string value;

    public static string Find(string key)
    {
        // A missing data module or missing rows give an empty string, the same result as an
        // unknown key.
        if (TeldatiaModuleManager.dataModule == null)
        {
            return string.Empty;
        }
        var parameters = TeldatiaModuleManager.dataModule.LoadSourceData<ParameterStringData>();
        if (parameters == null)
        {
            return string.Empty;
        }
        // Matching uses enumName, not the int key field; with duplicate names, the earliest row
        // wins.
        var parameterStringData = parameters.Where((ParameterStringData parameter) => parameter.enumName == key).FirstOrDefault<ParameterStringData>();
        if (parameterStringData != null)
        {
            // A matched row whose value is null returns null rather than an empty string.
            return parameterStringData.value;
        }
        return string.Empty;
    }
}
