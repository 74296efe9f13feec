// Stand-in for System.Speech's SpeechSynthesizer (the Windows speech engine, a device that Mono
// lacks): the members VoiceHelper calls. It speaks nothing.
using System;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : IDisposable
    {
        public void SpeakAsyncCancelAll() { }

        public Prompt SpeakAsync(string textToSpeak)
        {
            return new Prompt(textToSpeak);
        }

        public void Dispose() { }
    }

    /// <summary>What SpeakAsync hands back for the text it was given.</summary>
    public class Prompt
    {
        public Prompt(string textToSpeak) { }
    }
}
