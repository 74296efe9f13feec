/*
 * Speaks text aloud through System.Speech, one announcement at a time.
 */
using System;
using System.Speech.Synthesis;

namespace BravoVo.App_Code
{
    /// <summary>
    /// 语音播报
    /// </summary>
    public static class VoiceHelper
    {
        public static SpeechSynthesizer synth;
       
        /// <summary>
        /// 异步播报
        /// </summary>
        /// <param name="content">播放文字</param> 
        public static void SpeakAsync(string content)
        {
            try
            {
                // Disposing the previous synthesizer stops any speech still playing, so each call
                // replaces the last one; empty content only silences it.
                Dispose();
                if (!string.IsNullOrEmpty(content))
                {
                    synth = new SpeechSynthesizer();
                    synth.SpeakAsyncCancelAll();
                    synth.SpeakAsync(content);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a system without speech support, are logged and swallowed.
                Share.Log("语音播报异常： "+ex.Message+"当前操作系统不支持语音播报",  true);
            }
           
        }

        public static void Dispose()
        {
            if (synth != null) synth.Dispose();
        }
    }

}
