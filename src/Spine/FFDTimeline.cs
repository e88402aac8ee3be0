using System;

namespace Spine {
	/// <summary>
	/// Deforms a slot attachment's vertices over time: Frames holds one time per key, Vertices the
	/// matching vertex array.
	/// </summary>
	public class FFDTimeline : CurveTimeline {
		internal int slotIndex;
		internal float[] frames; // time, ...
		private float[][] frameVertices;
		internal Attachment attachment;

		public FFDTimeline (int frameCount)
			: base(frameCount) {
			frames = new float[frameCount];
			frameVertices = new float[frameCount][];
		}

		public int SlotIndex {
			get { return slotIndex; }
			set { slotIndex = value; }
		}

		public float[] Frames {
			get { return frames; }
			set { frames = value; }
		}

		public float[][] Vertices {
			get { return frameVertices; }
			set { frameVertices = value; }
		}

		public Attachment Attachment {
			get { return attachment; }
			set { attachment = value; }
		}

		/// <param name="frameIndex">Between 0 and <code>frameCount</code>, inclusive.</param>
		public void SetFrame (int frameIndex, float time, float[] vertices) {
			frames[frameIndex] = time;
			frameVertices[frameIndex] = vertices;
		}

		/// <param name="time">The time in seconds. This can exceed the time bounds by any amount, in which case the animation
		/// will be mixed out or hold the last frame.</param>
		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			Slot slotObject = skeleton.slots.Items[slotIndex];
			// Acts only while the slot shows this timeline's attachment.
			if (slotObject.attachment != attachment) return;

			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			float[][] frameVertices = this.frameVertices;
			int vertexCount = frameVertices[0].Length;
			float[] verticesArray = slotObject.attachmentVertices;
			// A different length means the slot data is stale, so the keyed pose is written
			// outright.
			if (verticesArray.Length != vertexCount) alpha = 1; // Don't mix from uninitialized slot vertices.
			// The array grows but never shrinks; attachmentVerticesCount marks how much of it is
			// valid.
			if (verticesArray.Length < vertexCount) {
				verticesArray = new float[vertexCount];
				slotObject.attachmentVertices = verticesArray;
			}
            slotObject.attachmentVerticesCount = vertexCount;

			// Past the last key the final pose holds, still blended by alpha.
			if (time >= frames[frames.Length - 1]) { // Time is after last frame.
				float[] lastVertices = frameVertices[frames.Length - 1];
				if (alpha < 1) {
					for (int i = 0; i < vertexCount; i++)
						verticesArray[i] += (lastVertices[i] - verticesArray[i]) * alpha;
				} else
					Array.Copy(lastVertices, 0, verticesArray, 0, vertexCount);
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frame = Animation.binarySearch(frames, time);
			float frameTime = frames[frame];
			// 0 at the previous key, 1 at this one: keys at 1.0 and 2.0 with time 1.25 give 0.25.
			float percent = 1 - (time - frameTime) / (frames[frame - 1] - frameTime);
			// Clamped to 0..1 before the curve is applied.
			percent = GetCurvePercent(frame - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			float[] prevVertices = frameVertices[frame - 1];
			float[] nextVertices = frameVertices[frame];
			// alpha below 1 moves the current vertices toward the keyed pose by that fraction.
			if (alpha < 1) {
				for (int i = 0; i < vertexCount; i++) {
					float prev = prevVertices[i];
					verticesArray[i] += (prev + (nextVertices[i] - prev) * percent - verticesArray[i]) * alpha;
				}
			} else {
				for (int i = 0; i < vertexCount; i++) {
					float prev = prevVertices[i];
					verticesArray[i] = prev + (nextVertices[i] - prev) * percent;
				}
			}
		}
	}
}
