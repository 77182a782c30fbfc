<?xml version="1.0" encoding="utf-8"?>
<rss version="2.0">
  <channel>
    <title>财经要闻</title>
    <link>http://127.0.0.1:8090/news/</link>
    <description>滚动新闻(样本)</description>
    <language>zh-cn</language>
    <item>
      <title>沪深两市早盘高开 银行券商板块领涨</title>
      <link>http://127.0.0.1:8090/news/20261214-1.html</link>
      <pubDate>Mon, 14 Dec 2026 09:45:00 GMT</pubDate>
    </item>
    <item>
      <title>股指期货主力合约增仓上行</title>
      <link>http://127.0.0.1:8090/news/20261214-2.html</link>
      <pubDate>Mon, 14 Dec 2026 10:20:00 GMT</pubDate>
    </item>
    <item>
      <title>创业板指午后震荡 成交额较上日放大</title>
      <link>http://127.0.0.1:8090/news/20261214-3.html</link>
      <pubDate>Mon, 14 Dec 2026 13:35:00 GMT</pubDate>
    </item>
    <item>
      <title>白酒板块分化 贵州茅台小幅收涨</title>
      <link>http://127.0.0.1:8090/news/20261211-1.html</link>
      <pubDate>Fri, 11 Dec 2026 15:10:00 GMT</pubDate>
    </item>
  </channel>
</rss>
