// Stand-in for the image scaler filter's configuration interface. No scaler filter can be created
// on this machine, so nothing implements it; it only has the members the project calls.
using System;

namespace IModule
{
    public interface IModuleConfig
    {
        int SetValue(Guid pParamID, ref object pValue);

        int CommitChanges(out object pReason);
    }
}
