using System;
using System.Collections.Generic;

namespace Entity.Guide
{
    /// <summary>
    /// The guide steps of Data/guide_position, in UIGuideWindow.GuideStep order.
    /// </summary>
    [Serializable]
    public class GuideStepList
    {
        public List<GuideStep> guideSteps;

        [Serializable]
        public class GuideStep
        {
            /// <summary>The step is armed: it shows when its window asks for it.</summary>
            public bool insideTrigger;
            /// <summary>A tap outside the highlight closes the guide.</summary>
            public bool cancelEnable;
            public string highlightName;
            /// <summary>Left, bottom, right and top offsets of the hole from the highlighted object.</summary>
            public List<int> hightlightPosionOffset;
            public string guideMessageName;
            public float[] guideMessagePosition;
            public string guidePerson;
            public float[] guidePersonPosition;
        }
    }
}
