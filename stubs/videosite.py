#!/usr/bin/env python3
# Stand-in for the video site (YouTube can't be had here): makes a short clip with ffmpeg and
# serves, on 127.0.0.1, two HTML pages whose <video> points at a DASH manifest listing an H.264
# video .mp4 and an AAC audio .m4a. yt-dlp's generic extractor offers these as formats.
# Usage: videosite.py [PORT]  (prints the base URL, then serves until killed, or until its
# standard input closes when that is a pipe, as when a test starts it)
import functools, http.server, os, stat, subprocess, sys, tempfile, threading

SECONDS, HEIGHT = 6, 240
PAGES = {"clip.html": "Test Clip", "other.html": "Other Clip"}

root = tempfile.mkdtemp(prefix="videosite-")
def ffmpeg(*args):
    subprocess.run(["ffmpeg", "-loglevel", "error", "-y", *args], check=True, cwd=root)
ffmpeg("-f", "lavfi", "-i", f"testsrc=duration={SECONDS}:size=320x{HEIGHT}:rate=25",
       "-c:v", "libx264", "-pix_fmt", "yuv420p", "-movflags", "+faststart", "video.mp4")
ffmpeg("-f", "lavfi", "-i", f"sine=frequency=440:duration={SECONDS}", "-c:a", "aac", "audio.m4a")
ffmpeg("-f", "lavfi", "-i", f"testsrc=size=160x120", "-frames:v", "1", "poster.jpg")

with open(os.path.join(root, "manifest.mpd"), "w") as f:
    f.write(f"""<?xml version="1.0"?>
<MPD xmlns="urn:mpeg:dash:schema:mpd:2011" type="static" mediaPresentationDuration="PT{SECONDS}S" profiles="urn:mpeg:dash:profile:isoff-on-demand:2011">
 <Period>
  <AdaptationSet mimeType="video/mp4"><Representation id="v" codecs="avc1.64000d" width="320" height="{HEIGHT}" bandwidth="200000"><BaseURL>video.mp4</BaseURL></Representation></AdaptationSet>
  <AdaptationSet mimeType="audio/mp4"><Representation id="a" codecs="mp4a.40.2" audioSamplingRate="44100" bandwidth="64000"><BaseURL>audio.m4a</BaseURL></Representation></AdaptationSet>
 </Period>
</MPD>
""")
for name, title in PAGES.items():
    with open(os.path.join(root, name), "w") as f:
        f.write(f"""<!DOCTYPE html><html><head><title>{title}</title></head><body>
<video controls poster="poster.jpg"><source src="manifest.mpd" type="application/dash+xml"></video>
</body></html>
""")

class Quiet(http.server.SimpleHTTPRequestHandler):
    def log_message(self, *args):
        pass

server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0),
                                         functools.partial(Quiet, directory=root))
print(f"http://127.0.0.1:{server.server_port}/", flush=True)
if stat.S_ISFIFO(os.fstat(0).st_mode):
    threading.Thread(target=lambda: (sys.stdin.read(), os._exit(0)), daemon=True).start()
server.serve_forever()
