/*
 * Spine rotation timeline for one bone. frames stores two floats per keyframe, time then angle,
 * and Apply blends the bone's rotation toward its setup rotation plus the keyed angle. Angle
 * differences are wrapped into -180..180 so the bone turns the short way.
 */
#pragma warning disable 0219

using Spine;

namespace Spine
{
	public class RotateTimeline : CurveTimeline
	{
		/// <summary>
		/// These are offsets from a keyframe's time entry: -2 reaches the previous keyframe's time,
		/// and +1 reaches this keyframe's angle.
		/// </summary>
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal
		int boneIndex;
		internal
		float[] frames;

		public RotateTimeline (int frameCount)
			: base(frameCount)
		{
			// There are two entries per keyframe, so 4 keyframes need 8 floats.
			frames = new float[frameCount << 1];
		}

		public int BoneIndex {
			get { return boneIndex; }
			set { boneIndex = value; }
		}

		public float[] Frames {
			get { return frames; }
			set { frames = value; }
		}

		/** Sets the time and angle of the specified keyframe. */

		public void SetFrame (int frameIndex, float time, float angle)
		{
			// Keyframe n starts at index 2n.
			frameIndex <<= 1;
			frames [frameIndex] = time;
			frames [frameIndex + 1] = angle;
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
		{
			float[] frames = this.frames;
			if (time < frames [0])
				return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			if (time >= frames [frames.Length - 2]) { // Time is after last frame.
				// Example: setup rotation 10, last angle 350 and current rotation 0 give 360,
				// which wraps to 0, so the bone does not change.
				float diff = bone.data.rotation + frames [frames.Length - 1] - bone.rotation;
				while (diff > 180)
					diff -= 360;
				while (diff < -180)
					diff += 360;
				bone.rotation += diff * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frameIndex = Animation.binarySearch (frames, time, 2);
			// frameIndex points at the time of the keyframe after time, so the previous keyframe's
			// angle sits just before it.
			float prevRotation = frames [frameIndex - 1];
			float frameTime = frames [frameIndex];
			// This is the fraction of the way from the previous keyframe to the next: previous
			// time 1, next time 2 and time 1.25 give 1 - (-0.75 / -1) = 0.25.
			float percent = 1 - (time - frameTime) / (frames [frameIndex + PREV_FRAME_TIME] - frameTime);
			// (frameIndex >> 1) - 1 is the number of the previous keyframe, whose curve shapes
			// this segment.
			percent = GetCurvePercent ((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			float diffRot = frames [frameIndex + FRAME_VALUE] - prevRotation;

			// This wraps the gap between the two keyframes: going from 170 to -170 gives -340,
			// which becomes 20.
			while (diffRot > 180)
				diffRot -= 360;
			while (diffRot < -180)
				diffRot += 360;
			// Turns the interpolated angle into the change needed from the current rotation, wraps
			// it again, and scales it by alpha.
			diffRot = bone.data.rotation + (prevRotation + diffRot * percent) - bone.rotation;
			while (diffRot > 180)
				diffRot -= 360;
			while (diffRot < -180)
				diffRot += 360;
			bone.rotation += diffRot * alpha;
		}
	}
}
