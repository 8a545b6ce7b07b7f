using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using cynolor.Controls.Adapters;
using cynolor.Controls.Adapters.Requests;
using TerminalZenravo.Model;

namespace TerminalZenravo.Controller
{
    /// <summary>
    /// Обновления программы с сервера обновлений (клиент cynolor.Controls)
    /// </summary>
    public static class UpdateController
    {
        public static List<UpdateInfoModel> GetUpdate()
        {
            var request = new GetUpdates(Assembly.GetExecutingAssembly().GetName().Version.ToString());
            Response response = request.Execute();
            if (response.Error)
                throw new WebException(response.ErrorMessage);

            return (request.GetObjects() ?? new List<cynolor.Controls.sourse.Version>()).Select(v => new UpdateInfoModel
            {
                Verson = v.CurrentVersion,
                DateUpdate = v.UpdatingTime,
                Description = v.Updating,
                Reference = v.DownloadUrl,
                TypeUpdate = v.ReleaseType
            }).ToList();
        }
    }
}
