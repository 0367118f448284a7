/*
 * Looks up a long parameter value by enum key among the loaded source data records.
 */
using System;
using System.Linq;

public class ParameterData
{
	public int key;

	public string enumName;

	public long value;

	public static long Find(ParameterEnum key)
	{
		// With no data module the result is 1, while missing data or an absent key gives 0.
		if (TeldatiaModuleManager.dataModule == null)
		{
			return 1L;
		}
		ParameterData[] parameters = TeldatiaModuleManager.dataModule.LoadSourceData<ParameterData>();
		if (parameters == null)
		{
			return 0L;
		}
		// When keys repeat, the first match wins.
		ParameterData parameterData = parameters.Where((ParameterData parameter) => parameter.key == (int)key).FirstOrDefault();
		if (parameterData != null)
		{
			return parameterData.value;
		}
		return 0L;
	}
}
