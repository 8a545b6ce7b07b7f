/*
 * Wraps a connection to a QUIK terminal through the Trans2Quik native bindings aliased above.
 * Connect opens the link, registers a connection-status callback and a transaction-reply callback,
 * and reports the outcome through OnChangedStatus. Orders go out through SendOrder as asynchronous
 * transactions, and their replies come back on the native reply callback, which forwards them to
 * ProcessReceivesOrder. The IsConnected flag is set by Connect and cleared by Disconnect, and it
 * gates Disconnect and IsConnectToTerminal. The msg, error and rez fields are shared by several
 * methods.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Adapter.Providers;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using Adapter.Quik.Providers.QuikIo.Quik_7;
using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_6.Trans2Quik6Bit64;

namespace Adapter.Quik.Providers.QuikIo.Quik_6 {
  /// <summary>
  /// Вызов библиотеки QuikTerminal.dll
  /// </summary>
  internal class QuikTerminal6: AbstractEventHandlers {
    /// <summary>
    /// Holds the transaction string in SendOrder and a 256-byte buffer in the reply callback, so
    /// its runtime type depends on which of the two ran last.
    /// </summary>
    private object msg;
    public bool IsConnected;

    /// <summary>
    /// Extended error code passed by reference to the native connect and reply-callback
    /// registration calls; the reply callback resets it to zero.
    /// </summary>
    private int error;
    public object Key;
    public object Path;

    private int len;
    private object data;

    /// <summary>
    /// Only the key is stored; both OnChangedStatus calls later pass it as a string.
    /// </summary>
    public QuikTerminal6(string key, Data data) {
      Key = key;
    }

    // Делегаты обратного вызова живут, пока библиотека может их вызвать
    private Trans2Quik.connection_status_callback _statusCallback;
    private Trans2Quik.transaction_reply_callback _replyCallback;

    private bool _is64bit;
    private object EMsg;
    private uint EMsgSz;
    private int rez;

    /// <param name="is64">Используется ли 64-битная версия QUIK</param>
    public void Connect(string path, bool is64) {
      Path = path;
      _is64bit = is64;
      // The same 1024 value sizes the buffer and is kept in EMsgSz, so the size handed to every
      // native call here matches the array.
      var message = new byte[EMsgSz = 1024];
      rez = Trans2Quik.Connect(path, ref error, message, EMsgSz);
      // An already-open connection also counts as connected, so a second Connect still registers
      // the callbacks and reports success.
      IsConnected = rez == Trans2Quik.TRANS2QUIK_SUCCESS || rez == Trans2Quik.TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK;
      if (IsConnected) {
        // Callbacks are registered only after a successful connect, and each delegate is stored in
        // its field in the same expression that hands it to the library.
        Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, 0, message, EMsgSz);
        Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
      }
      // The status text is the result-code name followed by whatever the library wrote into the
      // buffer, decoded to a string.
      EMsg = Trans2Quik.ResultToString(rez) + " " + Trans2Quik.ByteToString(message);
      OnChangedStatus((string)EMsg, Convert.ToString(Key), IsConnected, this);
    }

    /// <summary>
    /// Event code 2 is ignored, and any other event acts only while the provider is Suspended. In
    /// that state the user is asked to reconnect: Yes disconnects this terminal and then the
    /// provider, while No or Cancel disables the provider.
    /// </summary>
    public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
    {
      if (nConnectionEvent == 2)
      {
        return;
      }

      if (Provider.State == AdapterStates.Suspended)
      {
        if (MessageBox.Show("Сбой подключения,подключиться еще раз?", "",
          MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
        {
          Disconnect();
          Provider.Disconnect();
        }
        else
        {
          Provider.Disable();
        }
      }
    }

    /// <summary>
    /// Native transaction-reply callback. dwTransId is cast to int, so ids above int.MaxValue
    /// arrive negative (3000000000 becomes -1294967296), and nOrderNum is converted to double for
    /// TransactionReplyCallback.
    /// </summary>
    public void transaction_reply_callback_impl(
        int nTransactionResult,
        int nTransactionExtendedErrorCode,
        int nTransactionReplyCode,
        uint dwTransId,
        ulong nOrderNum,
        [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage,
        nint pTransactionReplyDescriptor)
    {
      error = 0;
      len = 256;
      msg = new byte[len];

      TransactionReplyCallback(
          (Trans2Quik.Result)nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode,
          (int)dwTransId, nOrderNum, TransactionReplyMessage);
    }
    /// <summary>
    /// Получение статуса подключения и/или сообщение об ошибке
    /// </summary>
    private void StatusCallback(Trans2Quik.Result evnt, int err, string m) {
      object data = new {
        type = 3,
        e = "QuikProvider",
        reply_code = 0,
        trans_id = 0,
        status = 0,
        extended_error_code = err,
        error_message = m + "",
        trans_reply = new {
          quik_server_time = "21.12.2015 10:10:10",
          flags = 0,
          filter = " ",
          order_num = 0,
          price = 0.00,
          quantity = 0,
          value = 0,
          commission = 0
        }
      };
    }
    /// <summary>
    /// Packs the reply into an anonymous object and passes the raw values on to
    /// ProcessReceivesOrder, with the result cast back to int.
    /// </summary>
    private void TransactionReplyCallback(
        Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg) {
      object data = new {
        type = 3, // кот. заявки и сделки 
        e = "QuikProvider",
        reply_code = rc,
        trans_id = tid,
        status = (int)r,
        extended_error_code = err,
        error_message = msg,

        trans_reply = new {
          quik_server_time = DateTime.Now.ToString("dd.MM.yy HH:mm:ss.FFF"),
          order_num = order_id,
          commission = 0
        }
      };
      ProcessReceivesOrder((int)r, err, rc, tid, order_id, msg);
    }
    #region Функции обертки QuikTerminal.dll

    public void Disconnect() {
      // This guard makes repeated calls no-ops, so the native disconnect and the status event run
      // once per connection.
      if (!IsConnected) return;
      string _message = Trans2Quik.DisconnectResult();
      if (_message != null) {
        Provider.OnLog(LogMessageTypeIo.Info, "Trans2Quik6bit64 (Отключение)=" + _message);
      }
      // The flag is cleared before OnChangedStatus runs, so handlers already see the terminal as
      // disconnected.
      IsConnected = false;
      OnChangedStatus(_message, Convert.ToString(Key), IsConnected, this);
    }

    public bool IsConnectToTerminal() {
            // The local flag is checked first, so the native query runs only after a successful
            // Connect.
            return IsConnected && Trans2Quik.IsQuikConnected();
    }
    /// <summary>
    /// Выставление синхронной лимитной(рыночной) заявки
    /// </summary>
    public void SendOrder(ParamOfTransactionModel paramOfTransaction) {
            // Ответ на отправленную транзакцию придет в transaction_reply_callback_impl, отказ - сразу
            msg = GetstringFormatTransaction(paramOfTransaction);
            // Only the immediate return code is checked. A rejected transaction is reported with
            // order number 0 and the result name followed by the transaction string.
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
    }
    #endregion
  }
}
