/*
 * Drives a rotation animation on an IAnimationControl with a WinForms timer. The timer advances an
 * angle in fixed steps and reports it as a 0 to 1 fraction through SetAnimationStep. Animate
 * starts the timer. StopAnimaton only sets a flag, so the timer keeps running until the angle
 * wraps past a full turn, while StopAnimatonImmediately and disposal tear the timer down at once.
 * The fields animating, step and waitForStop are shared between these calls and the Tick handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.Common.UI.Controls.Animation
{
    public class RotationAnimator : Component, IControlAnimator
    {
        private IAnimationControl control;

        /// <summary>
        /// Milliseconds for one full turn, split over ROTATION_STEPS ticks; for example 800 gives a
        /// timer interval of 800 / 16 = 50 ms.
        /// </summary>
        private readonly int speed;
        private Timer tmr;

        private bool animating;
        private float step;
        private const int ROTATION_STEPS = 16;
        private bool waitForStop;

        public RotationAnimator(int speed)
        {
            if (speed <= 0)
            {
                throw new ArgumentException("Invalid rotation speed");
            }

            this.speed = speed;
        }
        
        public RotationAnimator(IContainer components, int speed) : this(speed)
        {
            components.Add(this);
        }
        
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                animating = false;
                tmr?.Dispose();
            }

            base.Dispose(disposing);
        }

        public void Animate(IAnimationControl control)
        {
            // A call made while running is ignored, so the first control keeps the animation and
            // no second timer is created.
            if (animating)
            {
                return;
            }

            waitForStop = false;

            animating = true;
            this.control = control;
            
            tmr = new Timer();
            tmr.Interval = speed / ROTATION_STEPS;
            tmr.Tick += Tmr_Tick;
            tmr.Start();
        }

        public void StopAnimaton()
        {
            waitForStop = true;
        }

        public void StopAnimatonImmediately()
        {
            if (!animating || tmr == null || control == null)
            {
                return;
            }

            DisposeTimer();
            control.SetAnimationStep(AnimationKind.Rotation, 0f);
        }

        private void Tmr_Tick(object sender, EventArgs e)
        {
            // Integer division: 360 / 16 gives 22, so each tick advances 22 degrees.
            float progressStep = 360 / ROTATION_STEPS;

            step += progressStep;

            step %= 360f;

            // A graceful stop disposes the timer only once the angle has wrapped; for example 352
            // + 22 = 374, and 374 modulo 360 is 14, which is below 22.
            if (waitForStop)
            {
                if (step < progressStep)
                {
                    DisposeTimer();
                }
            }

            control.SetAnimationStep(AnimationKind.Rotation, step / 360f);
        }

        private void DisposeTimer()
        {
            if (tmr != null)
            {
                // Clearing animating lets Animate start again, and resetting step makes the next
                // run begin at zero.
                animating = false;
                tmr.Tick -= Tmr_Tick;
                tmr.Dispose();
                step = 0;
            }
        }
    }
}
