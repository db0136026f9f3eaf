namespace BraroVan.Models
{
    /// <summary>
    /// Three ways to consult (chat, phone, email). The app names each in several ways (the home
    /// tiles send Chat/AudioVideo/Email as 1/2/3, the list reads Messaging/Phone/Email, the
    /// bills read P2P for a phone session), so those names stand for the same values.
    /// </summary>
    public enum SessionCommMode
    {
        None,
        Chat,
        Phone,
        Email,
        AudioCall = Phone,
        Call = Phone,
        AudioVideo = Phone,
        VoiceCall = Phone,
        EmailReadingMedium = Email,
        ChatForTextCommunication = Chat,
        PhoneForVoiceCommunication = Phone,
        ByEmail = Email,
        Messaging = Chat,
        P2P = Phone,
        Voice = Phone,
        OnlineCall = Phone,
        EMail = Email
    }
}
