using Adapter.Model.CryptoProxy;

namespace Adapter.Config
{
    /// <summary>
    /// Коннектор криптобиржи: проверка прокси и операции с кошельком
    /// </summary>
    public interface IProxyTest
    {
        CryptoProxyExhange ProxyInfoExchange { get; set; }

        string GetOrderBookTestProxy();

        string GetSecurityTestProxy();

        string GetTickTestProxy();

        bool Withdraw(CryptoWithdrawModel withdrawModel);

        void GetWallet(CryptoWithdrawModel withdrawModel);
    }
}
