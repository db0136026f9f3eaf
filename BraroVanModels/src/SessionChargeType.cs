namespace BraroVan.Models
{
    /// <summary>
    /// How a session is charged. The app names each charge several ways (the expert list sends
    /// Minute/Session, the expert's page PerMinute/PerSession, the session's paid-time rule reads
    /// Per_Minute, the invite reads PerQuestion_1 ...), so those names stand for the same values.
    /// </summary>
    public enum SessionChargeType
    {
        None,
        Per_Minute,
        PerMinute = Per_Minute,
        PerSession,
        PerQuestion,
        PerQuestion3Q,
        PerQuestion5Q,
        ByMinute = Per_Minute,
        BySession = PerSession,
        ByQuestion = PerQuestion,
        ByQuestion3 = PerQuestion3Q,
        ByQuestion5 = PerQuestion5Q,
        Per1Question = PerQuestion,
        Per3Questions = PerQuestion3Q,
        Per5Questions = PerQuestion5Q,
        NA = 16,
        Fixed,
        FixedFromContactScript,
        PerQuestion_1 = PerQuestion,
        PerQuestion_3 = PerQuestion3Q,
        PerQuestion_5 = PerQuestion5Q,
        PerQuestion1 = PerQuestion,
        PerQuestion3 = PerQuestion3Q,
        PerQuestion5 = PerQuestion5Q,
        PayPerSession = PerSession,
        BaseSessionChargeType = 29,
        PayPerMinute = Per_Minute,
        PayPer15Minutes = 31,
        PayPer30Minutes,
        PayPer75Minutes,
        Minute = Per_Minute,
        Session = PerSession,
        Question = PerQuestion,
        ThreeQuestions = PerQuestion3Q,
        FiveQuestions = PerQuestion5Q
    }
}
