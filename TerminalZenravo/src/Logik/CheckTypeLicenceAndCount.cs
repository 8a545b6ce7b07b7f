using System;
using System.Net;
using System.Security.Cryptography;
using TerminalZenravo.Model;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using System.IO;
using Microsoft.Win32;
using System.Management;
using System.ServiceModel;
using TerminalZENRAVO.Controller.Csv;
using Application = System.Windows.Application;

namespace TerminalZenravo.Logik
{
    /// <summary>
    /// Reads the licence record from Logs/settings.dat into the main window's RegInfoModulModel,
    /// derives product, tariff and button state from it, and checks the expiry against server time
    /// for demo and full licences.
    /// </summary>
    class CheckTypeLicenceAndCount
    {
        /// <summary>
        /// Время с сервера для получения периода действий лицнезии
        /// </summary>
        DateTime ServerDateTime;

        /// <summary>
        /// Фоновый работяга для получения данных с базы
        /// </summary>
        System.ComponentModel.BackgroundWorker worker;

        /// <summary>
        /// Если true значит производим сканирование базы и высчитываем количество 
        /// действующих коннекторов
        /// </summary>
        public bool IsCheckLicenseHand { get; set; } = true;

        /// <summary>
        /// Последняя информация по серверной дате и времени, если мы пытались поменять
        /// время на нашем компьютере, то сервер возращает null, потому что не может
        /// определить в какой зоне находимся.
        /// </summary>
        public DateTime LastReqestServerTime { get; set; }

        /// <summary>
        /// Source of the licence model, the server controllers, the Digest used as Uid and the
        /// docking panels that are closed when a licence ends.
        /// </summary>
        MainWindow _mainWin;

        /// <summary>
        /// Если true, значит что-то пошло не так и надо брать данные из
        /// временного файла сервера
        /// </summary>
        public bool IsGetServerTime { get; set; }

        DateTime _lastReqest;
       
        int _countReapetRequest = 0;

        DateTime _newLastReqest;

        /// <summary>
        /// Количество запросов с сервера которые были произведены
        /// если два и более раз, то алгоритм пробует заного получить
        /// информацию о времени с сервера, потому что могло быть
        /// минутное изменение даты, и нам необзодимо заного проверить доступность сервера
        /// </summary>
        public int CountReqest { get; set; } = 0;

        /// <summary>
        /// Уникальный код для выявления машины клиента
        /// Используется для предотвращения 
        /// ситуации с загрузками 30 дневной версии
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// Создаем объект проверки лицензии для главного окна
        /// </summary>
        /// <param name="main"></param>
        public CheckTypeLicenceAndCount(MainWindow main)
        {
            this._mainWin = main;
            // The main window's ActionWithTerminalServer must already be set, because Uid is read
            // from it here.
            InitSetRefData();
        }


        /// <summary>
        ///Добавляем информаицю о продукте в классе RegInfoModul
        ///Позволяем расшифровать имя dat файла 
        /// </summary>
        /// <param name="reg"></param>
        private void SetTypeProduct(RegInfoModulModel reg)
        {
            // The "simple" check runs second, so a record containing both words ends up as
            // "terminaltir_simple". If neither word is found, TypeProduct keeps its previous
            // value.
            string search = "full";
            if (reg.Other.IndexOf(search) != -1)
                reg.TypeProduct = "terminaltir";
            search = "simple";
            if (reg.Other.IndexOf(search) != -1)
                reg.TypeProduct = "terminaltir_simple";
        }

        /// <summary>
        /// Устанавливаем текст и внешний вид кнопки на форме активации 
        /// Параметра
        /// </summary>
        /// <param name="reg"></param>
        private void SetBtnContent(RegInfoModulModel reg)
        {
            //Блок для версии 4-го поколения и выше по тарификации
            #region Блок 4-го поколения и выше
            if (reg.TypeProduct == "terminaltir_simple")
            {
                // The simple product always gets the simple tariff, whatever the tariff field
                // says.
                reg.TypeTarif = "Простая версия";
            }
            else
            {
                string[] buf;
                // Other is the space-separated record, and the tariff name is its 11th field
                // (index 10). A shorter record falls back to the simple tariff and returns early,
                // so the demo and full button setup below is skipped.
                buf = reg.Other.Split(' ');
                if (buf.Length < 11)
                {
                    reg.TypeTarif = "Простая версия";
                    return;
                }
                // An unrecognised tariff token leaves TypeTarif as it was.
                switch (buf[10])
                {
                    case "Extended":
                        reg.TypeTarif = "Расширенная версия";
                        break;
                    case "Standard":
                        reg.TypeTarif = "Стандартная версия";
                        break;
                    case "Pro":
                        reg.TypeTarif = "Профессиональная версия";
                        break;
                }
            }
            #endregion


            // The IsOrderDemo and IsModulBought getters are computed from DateLicenseEnd and
            // TypeLicense, so these assignments do not change what the getters return.
            if (reg.TypeLicense == "Демонстрационная")
            {
                reg.IsOrderDemo = true;
                reg.IsModulBought = false;

                reg.BtnModulDemoContent = "Доступна активация";

                // ARGB hex string; the leading FF makes the brush fully opaque.
                reg.BtnDemoForegroundColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF1BB472"));

            }

            if (reg.TypeLicense == "Полная")
            {
                reg.IsOrderDemo = true;
                reg.IsModulBought = false;

                reg.BtnModulLicenseContent = "Доступна активация";

                reg.BtnLicenseForegroundColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE16121"));
            }
        }

        /// <summary>
        /// Создем учетные данные для машины
        /// </summary>
        private void InitSetRefData()
        {
            // The same Digest is sent again, Base64-encoded, as the second element of the
            // activation request.
            Uid = this._mainWin.ActionWithTerminalServer.Digest;
        }


        /// <summary>
        /// Метод, определящий тип лицензии, выставленный программным модулем
        /// </summary>
        /// <param name="name"></param>
        /// <param name="reg"></param>
        /// <returns></returns>
        public bool CheckTypeProduct(string name, RegInfoModulModel reg)
        {
            // Only stores the name as the tariff; the result is always true.
            reg.TypeTarif = name;
            
            return true;
        }

        /// <summary>
        /// Проверка данных о текущей активированной лицензии в программ
        /// Тип продукта может быть простая, или более сложная версия
        /// Тип лицензии демо или полная
        /// </summary>
        /// <param name="reg"></param>
        private void SetModulLicense(RegInfoModulModel reg)
        {
            
            string otherName = Path.Combine("Logs", "terminaltir.dat");


            if (otherName.IndexOf("free") != -1)
            {
                reg.TypeProduct = "TerminalZENRAVO";
                reg.TypeLicense = "Бесплатная версия";
                reg.DateLicenseEnd = DateTime.Now;
                reg.Version = "2.0";
                return;
            }

            // With no settings file the machine is treated as the free version, and the expiry is
            // set to the current moment.
            string file = Path.Combine("Logs", "settings.dat");
            if (!File.Exists(file))
            {
                try
                {
                    reg.TypeProduct = "TerminalZENRAVO";
                    reg.TypeLicense = "Бесплатная версия";
                    reg.DateLicenseEnd = DateTime.Now;
                    reg.Version = "2.0";
                    return;
                }
                catch (Exception e)
                {
                }

            }


            //Пример записи settings.dat
            //AgQRYR()rDV5JtlvoKrZTaBUJB2AD0+b8/K+e77cTPRco9t7==== demo P 60 <?xml version="1.0" encoding="utf-8"?>
            //<!--ZENRAVO-->
            //<r3><t3 c="1" v="17.02.2021" t="P" p="60" /></r3>

            string tmp;
            string[] buf;
            string content;

            try
            {
                // The file text is decrypted, then Base64-decoded, then split on spaces; the
                // second field is the licence kind. An unreadable file or a record with a single
                // field ends in the catch below.
                content = RemoteAppService.Base64DecodeString(SymmetricalNoKey.DecryptString(TransferFile.TransferSettingsToString(file)));
                buf = content.Split(' ');
                tmp = buf[1];

            }
            catch (Exception err)
            {
                //Скорее всего мы зашли с другого ПК, и если есть пользовательские настройки
                //ставим бесплатную версию, чтобы сообщить об ошибке
                if (reg.TypeProduct == null || reg.TypeProduct == "")
                {
                    // The free version is set only when no product is known yet; an earlier
                    // product and licence are otherwise left untouched.
                    reg.TypeProduct = "TerminalZENRAVO";
                    reg.TypeLicense = "Бесплатная версия";
                    reg.DateLicenseEnd = DateTime.Now;
                    reg.Version = "2.0";
                }
                return;
            }


            // Any kind other than "demo" or "license" leaves TypeLicense unchanged.
            if (tmp == "demo")
            {
                reg.TypeLicense = "Демонстрационная";
            }
            if (tmp == "license")
            {
                reg.TypeLicense = "Полная";
            }



            //Начинаем считать корректность файла версии 1.4 и выше
            if (buf.Length > 2)
            {
                try
                {
                    // The first field is itself encrypted and Base64-encoded. If it cannot be
                    // decoded, the record is marked as legacy instead of failing.
                    reg.TypeProduct = RemoteAppService.Base64DecodeString(SymmetricalNoKey.DecryptString(buf[0]));
                }
                catch
                {
                    reg.TypeProduct = "legacyTerminaltir";
                }


                // "P" marks a period record, which needs at least seven fields. A shorter record
                // throws here, outside any try, and the exception reaches the caller.
                // Convert.ToDateTime parses with the current culture.
                if (buf[2] == "P")
                {
                    int countDay = Convert.ToInt32(buf[3]);
                    DateTime tmpDate = Convert.ToDateTime(buf[6]);

                    reg.DateLicenseEnd = tmpDate;
                }
            }

            //Начинаем считать корректность файла версии 1.3
            if (buf.Length == 15)
            {
                // A 15-field record passes the block above as well, and this one overrides the end
                // date with install date plus days. For example, field 3 = "60" gives field 6 plus
                // 60 days.
                if (buf[2] == "P")
                {
                    int countDay = Convert.ToInt32(buf[3]);
                    DateTime _dateInst = Convert.ToDateTime(buf[6]);
                    DateTime tmpDate = _dateInst.AddDays(countDay);
                    reg.DateLicenseEnd = tmpDate;
                }
            }



            // The whole decoded record is kept; CheckLicence runs SetTypeProduct and SetBtnContent
            // only when it is non-empty.
            reg.Other = content;
            reg.Version = "2.0";



        }

        /// <summary>
        /// Получаем актальное обозначение для коммерческой версии
        /// </summary>
        /// <param name="originalName"></param>
        /// <returns></returns>
        private string GetTypeProductForData(string originalName)
        {

            //Для версии 4.1 и выше, когда мы имеем связь с сервером. 
            if (this._mainWin.IsConnectSuccessServer)
            {
                // The server tariff takes precedence whenever the connection is up. Matching is on
                // the upper-cased name, and an unknown name falls through to parsing originalName.
                // Demo results end in a comma, for example "demo_30,", while paid tariffs end in
                // "_tr".
                TerminalZENRAVO.Controller.Csv.RemoteServerController remote = new TerminalZENRAVO.Controller.Csv.RemoteServerController(this._mainWin.ControllerTr.Comp);
                string tariff = remote.GetTariffForTerminalTir();
                tariff = tariff.ToUpper();
                switch (tariff)
                {

                    case "SIMPLE TERMINALTIR":
                        return TypeProductLicense.simple.ToString() + "_tr";
                    case "STANDARD TERMINALTIR":
                        return TypeProductLicense.advanced.ToString() + "_tr";
                    case "EXTENDED TERMINALTIR":
                        return TypeProductLicense.profession.ToString() + "_tr";
                    case "DEMO 14":
                        return TypeProductLicense.demo.ToString() + "_14,";
                    case "DEMO 30":
                        return TypeProductLicense.demo.ToString() + "_30,";
                    case "DEMO 60":
                        return TypeProductLicense.demo.ToString() + "_60,";
                    case "DEMO 90":
                        return TypeProductLicense.demo.ToString() + "_90,";

                    default:
                        break;
                }
            }

            //Для всех остальных случаев работаем с файлами 
            string typeProduct;

            // originalName is either the bare product name or the full space-separated record.
            if (originalName == "terminaltir_simple")
            {
                typeProduct = TypeProductLicense.simple.ToString() + "_tr";
                return typeProduct;
            }
            else
            {
                string[] buf;
                buf = originalName.Split(' ');
                if (buf.Length < 11)
                {
                    typeProduct = TypeProductLicense.simple.ToString() + "_tr";
                    return typeProduct;
                }
                switch (buf[10])
                {
                    case "Extended":

                        if (buf.Length > 13)
                        {
                            // Field 11 is a numeric code: above 90 gives advanced, 90 or less
                            // gives profession, and an empty field counts as 0. For example, "120"
                            // gives "advanced_tr" and "30" gives "profession_tr". A non-numeric
                            // value throws a FormatException.
                            int _lCode = string.IsNullOrEmpty(buf[11]) ? 0 : Convert.ToInt32(buf[11]);

                            typeProduct = _lCode > 90 ? (TypeProductLicense.advanced).ToString() : (TypeProductLicense.profession).ToString();

                            return typeProduct + "_tr";
                        }
                        else
                        {
                            typeProduct = TypeProductLicense.profession.ToString() + "_tr";
                            return typeProduct;
                        }



                    case "Standard":
                        typeProduct = TypeProductLicense.advanced.ToString() + "_tr";
                        return typeProduct;
                    case "Pro":
                        // Pro returns the demo end date as text in the current culture, without
                        // the "_tr" suffix. If the date cannot be read, it returns "demo_14,".
                        string tp = (TypeProductLicense.demo).ToString();
                        try
                        {

                            tp = CalcPeriodDemoVersion(originalName).ToString();
                        }
                        catch
                        {
                            tp = (TypeProductLicense.demo).ToString() + "_14,";
                        }

                        typeProduct = tp;
                        return typeProduct;

                }
            }



            // Reached only for a tariff token that matches no case above.
            return string.Empty;
        }


        /// <summary>
        /// Высчитываем данные по подсчитанному количеству дней и за какой период 
        /// </summary>
        /// <param name="originalName"></param>
        /// <returns></returns>
        private DateTime CalcPeriodDemoVersion(string originalName)
        {
            string[] buf;
            // The date is the second comma-separated part; a name with no comma throws
            // IndexOutOfRangeException, which the Pro branch catches.
            buf = originalName.Split(',');


            return Convert.ToDateTime(buf[1]);
        }


        /// <summary>
        /// Получаем дату и время действия лицензии
        /// По основному алгоритму. Для версии 2.0
        /// </summary>
        /// <returns></returns>
        public DateTime GetServerDateTime()
        {
            // With a local database the local clock is used, and no server request is made.
            if (!this._mainWin.IsLocalDataBase)
            {

                TerminalZENRAVO.Controller.Csv.RemoteServerController remote = new TerminalZENRAVO.Controller.Csv.RemoteServerController(this._mainWin.ControllerTr.Comp);
                DateTime dt = remote.GetRemoteDateTime();
                // One day before the stored expiry acts as a floor. An empty (default) server
                // time, or one at or before that day, is replaced by it. For example, expiry on
                // day 10 and server day 5 gives day 9, which is still below the expiry, so the
                // floor alone never ends a licence.
                DateTime previos = (Convert.ToDateTime(this._mainWin.TerminalActionRegModel.RegInfoModul.DateLicenseEnd)).AddDays(-1);

                //Если информация получена не верно, используем данные из файла dat, чтобы пользователь не хулиганил
                if (dt == new DateTime())
                {
                    dt = previos;
                }

                //Дат 1 было не верно, несмотря на то, что данные были получены
                if (previos >= dt
                    && dt != new DateTime())
                {
                    dt = previos;
                }

                return dt;
            }

            return DateTime.Now;

        }

        /// <summary>
        /// Сообщение о том, что лицензия закончилась
        /// </summary>
        private void AlertEndLicenseOrDemo()
        {
            // Connected to the remote server: registration info is reloaded and the red message
            // appears only when there is no active full licence. The registration view is restored
            // either way.
            if (this._mainWin.IsConnectionRemoteServer)
            {
                this._mainWin.SetRegInfo();

                //Если клиент коммерческий и привысил количество аккаунтов в RM
                if (!this._mainWin.TerminalActionRegModel.RegInfoModul.IsLicense)
                {
                    this._mainWin.SetTextBrowserRed(string.Format($"Лицензия закончилась {this._mainWin.TerminalActionRegModel.RegInfoModul.DateLicenseEnd.ToString("dd.MM.yyyy")}."));
                }

                this._mainWin.imgWrapPanel.Visibility = Visibility.Hidden;
                
                this._mainWin.RestoreRegiser();
                
                
            }
            else
            {
                if (this._mainWin.TerminalActionRegModel.RegInfoModul.TypeLicense.ToUpper() == StateLicense.demo.ToString().ToUpper())
                {
                    this._mainWin.SetTextBrowserRed(string.Format($"Демо-версия закончилась {this._mainWin.TerminalActionRegModel.RegInfoModul.DateLicenseEnd.ToString("dd.MM.yyyy")}"));

                }
                else
                {
                    this._mainWin.SetTextBrowserRed(string.Format($"Лицензия закончалась {this._mainWin.TerminalActionRegModel.RegInfoModul.DateLicenseEnd.ToString("dd.MM.yyyy")}"));
                }

                if (this._mainWin.TerminalActionRegModel.RegInfoModul.TypeLicense == "Демонстрационная" ||
                this._mainWin.TerminalActionRegModel.RegInfoModul.TypeLicense == "Полная")
                {
                    this._mainWin.imgWrapPanel.Visibility = Visibility.Hidden;
                    // The early returns form a cascade. Profession keeps the Advanced and Script
                    // panels, advanced keeps only Script, and every other tariff loses both.
                    // Reordering these lines changes which panels survive.
                    this._mainWin.DockLayoutManager.DockController.Close((this._mainWin.panelDockingRegistration));
                    this._mainWin.DockLayoutManager.DockController.Close((this._mainWin.panelDockingRemoteServerActivated));
                    this._mainWin.DockLayoutManager.DockController.Close((this._mainWin.panelDockingRemoteServerConfig));
                    if (this._mainWin.RegWindowModel.CurrentStateLicense == TypeProductLicense.profession) return;
                    this._mainWin.DockLayoutManager.DockController.Close((this._mainWin.panelDockingAdvanced));
                    if (this._mainWin.RegWindowModel.CurrentStateLicense == TypeProductLicense.advanced) return;
                    this._mainWin.DockLayoutManager.DockController.Close((this._mainWin.panelDockingScript));

                }
                return;
            }
        }

        /// <summary>
        /// Установка параметров после авторизации на сервере
        /// </summary>
        public void SetParamAuthorization()
        {

        }

        /// <summary>
        /// Метод регистрации продукта
        /// </summary>
        public void Registration()
        {

        }



        /// <summary>Получаем данные о лицензии с сервера
        /// 
        /// </summary>
        public void CheckLicence()
        {
            // SetModulLicense must run first, because it fills Other, which the next two calls
            // parse.
            RegInfoModulModel reg = this._mainWin.TerminalActionRegModel.RegInfoModul;
            SetModulLicense(reg);
            if (!string.IsNullOrEmpty(reg.Other))
            {
                SetTypeProduct(reg);
                SetBtnContent(reg);
            }

            //Срок демо-версии и лицензии - по времени сервера
            if (reg.TypeLicense == "Демонстрационная" || reg.TypeLicense == "Полная")
            {
                ServerDateTime = GetServerDateTime();
                LastReqestServerTime = ServerDateTime;
                // An end date equal to the server time already counts as expired.
                if (reg.DateLicenseEnd <= ServerDateTime)
                    AlertEndLicenseOrDemo();
            }
        }



        /// <summary>
        /// Проводим авторизацию продукта
        /// </summary>
        public void Authorization()
        {

        }

        /// <summary>
        /// Any failure while getting a token or registering the client is swallowed.
        /// ControllerTr.UserName must hold an integer for Convert.ToInt32.
        /// </summary>
        private void GetCLientNew()
        {
            try
            {
                this._mainWin.ControllerTr.AccessToken = this._mainWin.RegistrationLogic.GetTokenClient();
                string str = this._mainWin.RegistrationLogic.GetNewClient(this._mainWin.ControllerTr.AccessToken);

                TerminalZENRAVO.Controller.Csv.RemoteServerController remote = new TerminalZENRAVO.Controller.Csv.RemoteServerController(this._mainWin.ControllerTr.Comp);
                remote.AddNewClient(this._mainWin.ControllerTr.Comp, Convert.ToInt32(this._mainWin.ControllerTr.UserName));
            }
            catch
            {
            }

            
        }

        /// <summary>
        /// Метод позволяет обратиться к серверу для активации demo версии продукта
        /// Для версий выше 3.6.9
        /// </summary>
        public void AddActivationDemoProductNew(RegInfoModulModel reg)
        {
            // Server time is fetched first, because it goes into the activation payload below.
            TerminalZENRAVO.Controller.Csv.RemoteServerController remote = new TerminalZENRAVO.Controller.Csv.RemoteServerController(this._mainWin.ControllerTr.Comp);
            DateTime dtS = remote.GetRemoteDateTime();
            

            string code1 = this._mainWin.EncodeBase64(this._mainWin.ActionWithTerminalServer.Digest);
            string nameTarif = this._mainWin.ControllerTr.UserData.NameClient;
            string[] array;
            // Known tariff names are mapped to product codes. Any other name is stored as-is and
            // is upper-cased only in the payload.
            switch (nameTarif.ToUpper())
            {
                case "SIMPLE TERMINALTIR":
                    this.CheckTypeProduct(TypeProductLicense.simple.ToString(), reg);
                    break;
                case "ADVANCED TERMINALTIR":
                    this.CheckTypeProduct(TypeProductLicense.advanced.ToString(), reg);
                    break;
                case "PROFESSIONAL TERMINALTIR":
                    this.CheckTypeProduct(TypeProductLicense.profession.ToString(), reg);
                    break;

                case "DEMO 14 TERMINALTIR":
                    this.CheckTypeProduct("demo_14", reg);
                    break;
                case "DEMO 30 TERMINALTIR":
                    this.CheckTypeProduct("demo_30", reg);
                    break;
                case "DEMO 60 TERMINALTIR":
                    this.CheckTypeProduct("demo_60", reg);
                    break;
                case "DEMO 90 TERMINALTIR":
                    this.CheckTypeProduct("demo_90", reg);
                    break;

                default:
                    this.CheckTypeProduct(nameTarif, reg);
                    break;

            }


            // The first element is "Uid,server time,TARIFF", for example "<Uid>,<server
            // time>,DEMO_14". The server time is formatted in the current culture.
            array = new string[] { $"{Uid},{dtS},{reg.TypeTarif.ToUpper()}", code1 };

            string message = string.Empty;
            bool result = false;
            try
            {
                // A thrown exception is treated as a failed activation, and in that case message
                // stays empty.
                result = remote.AddActivationNewApp(array, out message);
            }
            catch
            {

            }

            if (result)
            {
                MessageBox.Show("Активация демо режима завершена", "Регистрация", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("В процессе активации демо режима что-то пошло не так. \n" +
                    $"Обратитесь в поддержку по адресу support@vendor.example. {message}", "Регистрация", MessageBoxButton.OK, MessageBoxImage.Information);
            }


        }


        /// <summary>
        /// Проверка для версии с 3.6.9 и выше
        /// Позволяет произвести проверку соответствующим запроса к серверу о продукте
        /// </summary>
        public void CheckReapetNewLicense()
        {
           
           
        }

        /// <summary>
        /// Проверяем время с сервера в ручном режиме
        /// </summary>
        public void SetSeverTimeHand()
        {
            
        }


        /// <summary>
        /// Получаем время с сервера для дальнейшего использования его
        /// в процессе активации продукта и проверки
        /// </summary>
        public void SetServerTime()
        {
            
        }

        /// <summary>
        /// Проверка для версии с 6.1.2 и выше
        /// Позволяет перепроверитать лицензию
        /// </summary>
        public void CheckReapetServerTimeAndLicense()
        {
            
           
        }

     
       
    }
}
