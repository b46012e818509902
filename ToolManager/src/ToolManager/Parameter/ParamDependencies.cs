using System.Collections;
using System.Collections.Generic;

namespace toolmanager.Parameter
{
    /// <summary>
    /// Links the parameters of a read tool that depend on each other, so that the GUI marks them
    /// (checkOk) when they no longer fit together: every limit pair "..MIN.." / "..MAX.." of a block
    /// must keep min &lt;= max.
    /// </summary>
    public static class ParamDependencies
    {
        public static void setDependencies(Tool tool)
        {
            lock (tool.dataStructsHash.SyncRoot)
            {
                foreach (DictionaryEntry item in tool.dataStructsHash)
                {
                    DataStruct dataStruct = (DataStruct)item.Value;
                    foreach (ToolParameter min in dataStruct.parameterDemo)
                    {
                        if (!(min is ToolNumberParameter) || !min.name.Contains("MIN"))
                            continue;
                        ToolParameter max = dataStruct.getGuiParameter(min.name.Replace("MIN", "MAX"));
                        if (!(max is ToolNumberParameter))
                            continue;
                        List<ToolParameter> pair = new List<ToolParameter> { min, max };
                        min.checkOkParameters = pair;
                        max.checkOkParameters = pair;
                        min.checkParameterFunc = minNotAboveMax;
                        max.checkParameterFunc = minNotAboveMax;
                        min.checkOk = max.checkOk = minNotAboveMax(pair);
                    }
                }
            }
        }

        static bool minNotAboveMax(List<ToolParameter> pair)
        {
            return pair[0].numberValue <= pair[1].numberValue;
        }
    }
}
