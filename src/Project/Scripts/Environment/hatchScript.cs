/*
 * Drives a hatch through the HingeJoint2D on child hatchPart1, entirely by changing joint limits
 * and motor speed. open clamps the limits at the open angle, and freeJoint lets the hatch swing
 * between that angle and 0. Each frame, Update runs a fixed sequence: it holds a locked hatch
 * until its lever is activated, holds a non-zero startingAngle until the joint reaches it, then
 * tracks the closed and open state and plays a one-shot close sound. It opens the hatch on lever
 * activation and, for automatic hatches, flips the motor direction.
 */
using Project.Scripts.Environment.LeverAndGlowStick;
using UnityEngine;

namespace Project.Scripts.Environment{
    public class hatchScript : MonoBehaviour {

        HingeJoint2D joint;
        /// <summary>
        /// Reused for every limit change; edits only take effect once it is assigned back to
        /// joint.limits.
        /// </summary>
        JointAngleLimits2D jl = new JointAngleLimits2D();
        public GameObject button;
        leverScript ls;
        bool hatchIsClosed;

        public bool startOpen;
        public bool isAutomatic;
        public bool inverted;


        public float startingAngle;
        public float motorSpeed = 40;
        public bool startLocked;

        float minOpenAngle;
        float maxOpenAngle;
        float openSpeed;
        float closeSpeed;

        /// <summary>
        /// Re-armed when the hatch enters the open range, so the close sound plays once per
        /// closing.
        /// </summary>
        bool _oneTimeSound = true;
        soundsScript soundScript;

        // Use this for initialization
        void Start() {
            joint = transform.Find("hatchPart1").GetComponent<HingeJoint2D>();

            setStartAngles(startingAngle);

            if (startOpen)
            {
                open();
            }

            hatchIsClosed = !startOpen;

            if (button)
            {
                ls = button.GetComponent<leverScript>();
            }

            if (isAutomatic && !startOpen)
            {
                setMotorSpeed(-motorSpeed);
            }
            if (isAutomatic && startOpen)
            {
                setMotorSpeed(motorSpeed);
            }

            soundScript = transform.Find("Sounds").GetComponent<soundsScript>();
        }

        /// <summary>
        /// Ignores its argument and uses only inverted. Non-inverted hatches open near -120 degrees
        /// with a negative motor speed; inverted hatches open near +120 degrees with a positive
        /// one.
        /// </summary>
        void setStartAngles(float startingAngle)
        {
            if (inverted)
            {
                minOpenAngle = 119;
                maxOpenAngle = 121;
                openSpeed = motorSpeed;
                closeSpeed = -motorSpeed;
            }
            else
            {
                minOpenAngle = -121;
                maxOpenAngle = -119;
                openSpeed = -motorSpeed;
                closeSpeed = motorSpeed;
            }
        }

        // Update is called once per frame
        void Update () {

            // if the hinge joint gets locked the doors cant turn
            if (ls && startLocked && !ls.activated)
            {
                jl.min = startingAngle;
                jl.max = startingAngle;
                joint.limits = jl;
                setMotorSpeed(500);
            }

            //catch the angle -> morph hinge joint, dont open directly
            if (startingAngle != 0)
            {
                // While the joint is more than 1 degree from startingAngle, the limits stay
                // clamped to it and the rest of Update is skipped. For example, with startingAngle
                // 30, an angle of 25 keeps holding, while 30.5 passes to the hand-off below.
                if (joint.jointAngle < startingAngle - 1 || joint.jointAngle > startingAngle + 1)
                {
                    jl.min = startingAngle;
                    jl.max = startingAngle;
                    joint.limits = jl;
                    return;
                }
            }
            if (joint.jointAngle > startingAngle - 1 && joint.jointAngle < startingAngle + 1 && startingAngle != 0)
            {
                // Zeroing startingAngle makes this hand-off run only once.
                startingAngle = 0;
                freeJoint();
            }


            // if it's not automatic the joint should be freed
            if (!isAutomatic && joint.jointAngle <= maxOpenAngle && joint.jointAngle >= minOpenAngle)
            {
                freeJoint();
            }


            // hatch closed
            if (joint.jointAngle >= -1 && joint.jointAngle <= 3)
            {
                hatchIsClosed = true;
                if (_oneTimeSound)
                {
                    soundScript.play("close", 1);
                    _oneTimeSound = false;
                }
            }

            // not closed anymore
            else if (joint.jointAngle <= maxOpenAngle && joint.jointAngle >= minOpenAngle)
            {
                hatchIsClosed = false;
                _oneTimeSound = true;
            }

            // open the door through the button
            if (ls && ls.activated && hatchIsClosed)
            {
                open();
            }

            // if it's automatic, drive it with the motor
            if (isAutomatic)
            {
                // The motor pushes toward open while the hatch counts as closed and toward closed
                // otherwise, so it reverses each time the state flips.
                if (hatchIsClosed)
                    setMotorSpeed(openSpeed);
                else
                    setMotorSpeed(closeSpeed);
            }

        }

        //open - change jointLimit:
        public void open()
        {
            // Both limits at maxOpenAngle force the open position, for example -119 when not
            // inverted. hatchIsClosed is cleared immediately rather than waiting for the angle to
            // change.
            jl.min = maxOpenAngle;
            jl.max = maxOpenAngle;
            joint.limits = jl;
            hatchIsClosed = false;
        }

        public void freeJoint()
        {
            jl.min = maxOpenAngle;
            jl.max = 0;
            joint.limits = jl;
        }

        void setMotorSpeed(float speed)
        {
            // JointMotor2D is a struct, so it is copied, edited and assigned back; setting
            // joint.motor.motorSpeed directly would not compile.
            JointMotor2D motor = joint.motor;
            motor.motorSpeed = speed;
            joint.motor = motor;
        }
    }
}
