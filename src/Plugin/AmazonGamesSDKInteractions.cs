using Amazon.Fuel.Plugin.Logger;

namespace Amazon.Fuel.Plugin.AmazonGamesSDKInteractions
{
    public interface IAmazonGamesSDKInteractions
    {
        void Start();
        void OnGameLaunched(string gameId, string productId, string title, bool usesSdk);
        void Stop();
    }

    public class AmazonGamesSDKInteractions : IAmazonGamesSDKInteractions
    {
        private volatile bool _running;

        public void Start()
        {
            _running = true;
            FuelLog.Info("SDK interactions started");
        }

        public void OnGameLaunched(string gameId, string productId, string title, bool usesSdk)
        {
            if (!_running)
            {
                FuelLog.Warn("SDK interactions not running, game launch ignored", new { GameId = gameId });
                return;
            }
            FuelLog.Info("Game launched", new { GameId = gameId, ProductId = productId, Title = title, UsesSdk = usesSdk });
        }

        public void Stop()
        {
            _running = false;
            FuelLog.Info("SDK interactions stopped");
        }
    }
}
