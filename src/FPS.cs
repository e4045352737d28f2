/*
 * Shows a frame-rate readout in the attached GUIText, visible only while Constants.DEBUG_ON is
 * set, and exposes a running average through a static instance set in Start. Every frame adds its
 * instantaneous FPS to an interval total. Each half-second it shows the interval mean, its frame
 * time and the all-time frame time, colored green at 59 FPS or more.
 */
using PS.Utils;
using UnityEngine;

	public class FPS : MonoBehaviour {
			private float updateInterval = 0.5f;
			private float accum=0; // FPS accumulated over the interval
			private float frames=0; // Frames drawn over the interval
			private float timeleft; // Left time for current interval
			private double total = 0.0;
			private double totalFrames = 0.0;
			private float average = 0.0f;
			
			public float Average { get { return average; } }
			
			private static FPS instance;
			public static FPS NullableInstance
			{
				get
				{
					return instance;
				}
			}
			
			// Use this for initialization
			void Start()
			{
					instance = this;
					
					if( guiText == null )
					{
						Logger.LogError( "FramesPerSecond needs a GUIText component!" );
						// Disabling stops Update, which would otherwise use the missing GUIText.
						enabled = false;
						return;
					}
					guiText.text = "FPS: Starting" ;
					timeleft = updateInterval;
					guiText.fontSize = 15;
					if( DeviceSpecific.HasLargeRetinaScreen )
						guiText.fontSize *= 2;
			}
			
			void Update() {
					guiText.enabled = Constants.DEBUG_ON;
					guiText.pixelOffset = new Vector2(Screen.width * 0.33f, 10);

					timeleft -= Time.deltaTime;
					accum += 1.0f / Time.deltaTime;
					frames++;
					total += Time.deltaTime;
					totalFrames++;
	
					// Interval ended - update GUI text and start new interval
					if( timeleft <= 0.0 ) {
							float fps = Mathf.Round(accum / frames);
							// Total frames over total seconds since start, unlike the displayed
							// value, which averages per-frame rates within one interval.
							average = (float)(totalFrames / total);
							guiText.text = "FPS: " + fps + " - " + (1000/fps).ToString( "0.000") + "ms (tot: " + ((total * 1000) / totalFrames).ToString( "0.000") + ")";
							
							if( fps >= 59.0f )
								guiText.material.color = Color.green;
							else
								guiText.material.color = Color.red;
							
							timeleft = updateInterval;
							accum = 0.0f;
							frames = 0.0f;
					}
			}
	}
