namespace BraroVan.Models
{
    public enum SessionCommMode
    {
        None,
        Chat,
        Phone,
        Email,
        AudioCall,
        Call,
        AudioVideo,
        VoiceCall,
        EmailReadingMedium,
        ChatForTextCommunication,
        PhoneForVoiceCommunication,
        ByEmail,
        Messaging,
        P2P,
        Voice,
        OnlineCall,
        EMail
    }
}
