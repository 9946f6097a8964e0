/*
 * Read-write switches for sound effects and music.
 */
namespace XPool.Services
{
    public interface IAudioSettingsHandler
    {
        bool IsSfxEnabled { get; set; }        
        bool IsMusicEnabled { get; set; }        
    }
}
