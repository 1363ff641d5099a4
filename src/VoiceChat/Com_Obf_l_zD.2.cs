/*
 * Reports quality as an integer score, a float loss rate and nDealy.
 */
namespace VoiceChat
{
    public delegate void QualityReportCallback(int nQualityEVA, float fLostRate, int nDealy);
}
