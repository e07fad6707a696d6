{"onoff": 1, "plat": "vivo", "url": "http://127.0.0.1/guide", "name": "guide", "message": "guide service stand-in"}
