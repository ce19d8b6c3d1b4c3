/*
 * Byte-sized message codes, numbered 0 to 7, that name the ready handshake, exit, AI status, club
 * and short-game settings.
 */
namespace SharedIPC
{
    /// <summary>
    /// clients -> (server) -> clients
    /// Protocol V6
    /// </summary>
    public enum ProtocolTypes : byte
    {
        ClientSetMainGame = 0,  
        ClientExit = 1,  
        ClientSetReady = 2,  
        ServerSetReadyOk = 3,  
        ClientSetAiRunStatus = 4,  
        ClientSetSelectedClub = 5,  
        ClientSetShortGameRange = 6,  
        ClientSetShortGameIndex = 7, 
    }

}
