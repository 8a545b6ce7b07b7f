/*
 * Groups a condition check over the available instruments, tick and glass request flags, one
 * exchange and the main proxy settings, returning nothing.
 */
using System.Collections.Generic;
using BelbeNor;
using System.Windows.Controls;
#pragma warning disable 169

namespace Adapter.Model.CryptoProxy
{
    public class CryptoPoxyLogicChangeIp
    {
       public void CheckCondtition(List<AvalibleInstrumentsModel> AvalibleInstruments, bool requestTick,bool requestGlass,
            CryptoProxyExhange cryptoExchagne,CryptoProxyMainSettingModel settings)
        {

        }

    }
}
