// Job 22: the string-keyed event bus.
using System;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class EmitterTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each fact, so every test starts with an
        /// empty emitter and an empty record.
        /// </summary>
        readonly Emitter emitter = new Emitter();
        readonly List<object> got = new List<object>();

        [Fact]
        public void OnHearsEmitsUntilOff()
        {
            // The delegate is kept in a variable because Off must be given this same instance to
            // remove it. The "win" emit has no listener, so the only value recorded is 1.
            Action<int> listener = n => got.Add(n);
            emitter.On("start", listener);
            emitter.Emit("start", 1);
            emitter.Emit("win", 5);
            emitter.Off("start", listener);
            emitter.Emit("start", 2);
            Assert.Equal(new object[] { 1 }, got);
        }

        [Fact]
        public void OnceHearsOneEmitAndPlainEmitSendsAnEvent()
        {
            // Once hears only the first "start": the second Emit records nothing. An Emit with no
            // payload still delivers one value, and the test expects it to be an Emitter.Event.
            emitter.Once<object>("start", got.Add);
            emitter.Emit("start");
            emitter.Emit("start");
            Assert.IsType<Emitter.Event>(Assert.Single(got));
        }
    }
}
